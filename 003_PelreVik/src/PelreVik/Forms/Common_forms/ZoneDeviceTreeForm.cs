/*
 * Lets the user pick a zone from the parent form's zone dictionary, lists the parent's device
 * nodes that belong to that zone, and builds a chosen subset that callers read from SelectdevLst.
 * The constructor copies the zone keys into an array, so a combo box index maps to a zone key, and
 * Load fills the combo box in that same order. Changing the zone runs one of two lookups, chosen
 * by the parent's board type, that collect addresses from tables of ds and keep only the parent
 * nodes matching them. ds must be assigned before a zone with a non-zero key is chosen. The
 * buttons then copy devices from AllLst into SelectdevLst, which they keep aligned by index with
 * the SelectZoneLst list box.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;

using ZBUS;


namespace PelreVik
{
    public partial class ZoneDeviceTreeForm : Form
    {
        private const string NotDefineString = "Не задано";

        /// <summary>
        /// Parent form that supplies the zone dictionary, the board type string and the flat list
        /// of device nodes.
        /// </summary>
        private PelreVik.Common_forms.AddAllSelectRecordForm ParentF;

        /// <summary>
        /// Devices shown in ZoneList for the current zone; they are added together with the list
        /// box items, so AllLst index i is ZoneList item i, which AddSelected_Click relies on.
        /// </summary>
        private List<PelreVik.Common_forms.OpisDevice> AllLst = new List<PelreVik.Common_forms.OpisDevice>();
        /// <summary>
        /// Devices chosen by the user, kept aligned by index with the SelectZoneLst items so that
        /// DelSelected_Click can remove both at the same position.
        /// </summary>
        public List<PelreVik.Common_forms.OpisDevice> SelectdevLst = new List<PelreVik.Common_forms.OpisDevice>();


        /// <summary>
        /// Selected index in ZoneList, or -1 when the list box is empty.
        /// </summary>
        private int current_Node = -1;
        /// <summary>
        /// Selected index in SelectZoneLst, or -1 when the list box is empty.
        /// </summary>
        private int current_SNode = -1;


        /// <summary>
        /// Index into key and into the zoneSelect items, not the zone number itself.
        /// </summary>
        private int current_Zone;

        /// <summary>
        /// Zone numbers in the dictionary's enumeration order; key[i] is the zone whose name sits
        /// at zoneSelect item i.
        /// </summary>
        private UInt16[] key;
        /// <summary>
        /// Ссылка на отображаемый датасет
        /// </summary>
        public CfgDataSet ds;

        public UInt64 AdapterAddress;


        public ZoneDeviceTreeForm(PelreVik.Common_forms.AddAllSelectRecordForm _Parent)
        {
            ParentF = _Parent;
            InitializeComponent();

            // The key array is built only when the parent has zones.
            if (ParentF.Zone_all.Count > 0)
            {
                key = new UInt16[ParentF.Zone_all.Count];
                ParentF.Zone_all.Keys.CopyTo(key, 0);
            }
        }

        private void ZoneDeviceTreeForm_Load(object sender, EventArgs e)
        {
            // Names are added in key order, so combo box item i corresponds to key[i].
            for (int i = 0; i < ParentF.Zone_all.Count; i++)
            {
                string s = "";
                // Every key comes from the dictionary itself, so the lookup finds its name.
                ParentF.Zone_all.TryGetValue(key[i], out s);
                zoneSelect.Items.Add(s);

                // Zone key 0 becomes the first selection; the selection handler does no lookup for
                // key 0, so the device lists start out empty.
                if (key[i] == 0)
                {

                    zoneSelect.SelectedIndex = i;
                    current_Zone = i;
                }

                // Runs once per zone, so both device lists are empty when loading ends.
                AllLst.Clear();
                SelectdevLst.Clear();
            }

        }

        private void zoneSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            current_Zone = zoneSelect.SelectedIndex;
            // For key 0 nothing is reloaded, and the lists keep whatever the previously chosen
            // zone put in them.
            if (key[current_Zone] != 0)
            {
                // A Zeus panel uses the loop table and the six PH panel codes use the multi-table
                // lookup; any other board type loads nothing and leaves the lists as they were.
                if (ZBUSBase.GetCodeByTypeString(ParentF.BoardType) == DEVICES.ZEUS_PANEL)
                {
                    UpdateZonesZ(key[current_Zone]);
                }
                if (ZBUSBase.GetCodeByTypeString(ParentF.BoardType) == DEVICES.PH_PANEL ||
                    ZBUSBase.GetCodeByTypeString(ParentF.BoardType) == DEVICES.PHE_PANEL ||
                    ZBUSBase.GetCodeByTypeString(ParentF.BoardType) == DEVICES.PH_C_PANEL ||
                    ZBUSBase.GetCodeByTypeString(ParentF.BoardType) == DEVICES.PHE_C_PANEL ||
                    ZBUSBase.GetCodeByTypeString(ParentF.BoardType) == DEVICES.PH_E_PANEL ||
                    ZBUSBase.GetCodeByTypeString(ParentF.BoardType) == DEVICES.PHE_E_PANEL)

                {
                    UpdateZonesP(key[current_Zone]);
                }

            }


        }

        /// <summary>
        /// Clears both list boxes and both lists, collects the distinct loop entries whose zone
        /// column equals zrow_number, and shows each parent node that isDevInList matches against
        /// them.
        /// </summary>
        private void UpdateZonesZ(UInt16 zrow_number)
        {
            string sFilter = "";
            ZoneList.Items.Clear();
            SelectZoneLst.Items.Clear();
            AllLst.Clear();
            SelectdevLst.Clear();
            List<HochikiDev> hochDevaddress = new List<HochikiDev>();

            // Filter expression for DataTable.Select; e.g. zone 7 gives "zone = 7".
            sFilter = "zone = " + zrow_number.ToString();
            CfgDataSet.zeus_loopRow[] zlrow = (CfgDataSet.zeus_loopRow[])ds.zeus_loop.Select(sFilter);
            foreach (CfgDataSet.zeus_loopRow row in zlrow)
            {
                HochikiDev z = new HochikiDev(row.aob_address, row.loop_number, 0, ZBUS.DEVICES.ZEUS_AOB);
                // Contains keeps the list free of repeated entries, as judged by HochikiDev
                // equality.
                if (!hochDevaddress.Contains(z))
                {
                    hochDevaddress.Add(z);
                }
            }

            // Every parent node is wrapped as an OpisDevice and kept only on a match, so the order
            // of myNodeLst is kept in the list.
            if (ParentF.myNodeLst.Count > 0)

                foreach (MyNodeTree p in ParentF.myNodeLst)
                {
                    var s = new PelreVik.Common_forms.OpisDevice(p.Fulladr, p.Devadr, p.AdrA1, p.AdrA0, p.Name, p.Text, p.Isadapter, p.TypDevice);
                    if (isDevInList(hochDevaddress, s))
                    {
                        AllLst.Add(s);
                        ZoneList.Items.Add(s.Text);
                    }
                }

        }

        /// <summary>
        /// Gathers three sets for the zone: card addresses from mapt_zones, mapt_blocks and
        /// ph_mapt; unit addresses from buns_zones and ph_buns; and loop-device entries from
        /// hochiki_zones, modules_zones, hochiki_io and ph_amin_io. It then matches every parent
        /// node against them. The tables name the zone column differently, either zone_number or
        /// zone, so each filter uses that table's column.
        /// </summary>
        private void UpdateZonesP(UInt16 zrow_number)
        {
            string sFilter = "";
            ZoneList.Items.Clear();
            SelectZoneLst.Items.Clear();
            AllLst.Clear();
            SelectdevLst.Clear();

            List<UInt64> maptaddress = new List<UInt64>();
            List<UInt64> buncaddress = new List<UInt64>();
            List<HochikiDev> hochDevaddress = new List<HochikiDev>();

            // Карты проектировщика

            sFilter = "zone_number = " + zrow_number.ToString();
            // Each table is filtered separately; the casts turn the returned DataRow array into
            // the typed row array.
            CfgDataSet.mapt_zonesRow[] mapt_zones = (CfgDataSet.mapt_zonesRow[])ds.mapt_zones.Select(sFilter);

            foreach (CfgDataSet.mapt_zonesRow row in mapt_zones)
            {
                if (!maptaddress.Contains(row.mapt_address))
                {
                    maptaddress.Add(row.mapt_address);
                }
            }

            // Устройства Hochiki1

            sFilter = "zone_number = " + zrow_number.ToString();
            CfgDataSet.hochiki_zonesRow[] hochiki1 = (CfgDataSet.hochiki_zonesRow[])ds.hochiki_zones.Select(sFilter);
            foreach (CfgDataSet.hochiki_zonesRow row in hochiki1)
            {
                HochikiDev a = new HochikiDev(row.lc_address, row.hdev_adr, row.output, ZBUS.DEVICES.HOCHIKI_LC);
                if (!hochDevaddress.Contains(a))
                {
                    hochDevaddress.Add(a);
                }
            }

            // Устройства Hochiki2

            sFilter = "zone_number = " + zrow_number.ToString();
            CfgDataSet.modules_zonesRow[] hochiki2 = (CfgDataSet.modules_zonesRow[])ds.modules_zones.Select(sFilter);
            foreach (CfgDataSet.modules_zonesRow row in hochiki2)
            {
                HochikiDev b = new HochikiDev(row.address,  row.io_num, 0, DEVICES.PH_OUTPUT_VOLTAGE);
                if (!hochDevaddress.Contains(b))
                {
                    hochDevaddress.Add(b);
                }
            }

            // Устройства Бунс

            sFilter = "zone = " + zrow_number.ToString();
            // Unit addresses are collected without repeats, so each address appears once however
            // many zone rows name it.
            CfgDataSet.buns_zonesRow[] bunc_zones = (CfgDataSet.buns_zonesRow[])ds.buns_zones.Select(sFilter);
            foreach (CfgDataSet.buns_zonesRow row in bunc_zones)
            {
                ds.ph_buns.FindByaddress(row.buns_address);
                if (!buncaddress.Contains(row.buns_address))
                {
                    buncaddress.Add(row.buns_address);
                }
            }

            //Ресетовариемые карты

            sFilter = "zone_number = " + zrow_number.ToString();
            CfgDataSet.mapt_blocksRow[] mbl_rows = (CfgDataSet.mapt_blocksRow[])ds.mapt_blocks.Select(sFilter);
            foreach (CfgDataSet.mapt_blocksRow mt_bl_rows in mbl_rows)
            {
                if (!maptaddress.Contains(mt_bl_rows.mapt_address))
                {
                    maptaddress.Add(mt_bl_rows.mapt_address);
                }
            }

            sFilter = "zone = " + zrow_number.ToString();
            CfgDataSet.ph_maptRow[] Ph_rows = (CfgDataSet.ph_maptRow[])ds.ph_mapt.Select(sFilter);
            foreach (CfgDataSet.ph_maptRow mt_bl_rows in Ph_rows)
            {
                if (!maptaddress.Contains(mt_bl_rows.address))
                {
                    maptaddress.Add(mt_bl_rows.address);
                }
            }

            sFilter = "zone = " + zrow_number.ToString();
            CfgDataSet.hochiki_ioRow[] Hochiki3_rows = (CfgDataSet.hochiki_ioRow[])ds.hochiki_io.Select(sFilter);
            foreach (CfgDataSet.hochiki_ioRow hch_row in Hochiki3_rows)
            {
                HochikiDev a = new HochikiDev(hch_row.lc_address, hch_row.hdev_adr, hch_row.io_number, ZBUS.DEVICES.HOCHIKI_LC);
                if (!hochDevaddress.Contains(a))
                {
                    hochDevaddress.Add(a);
                }
            }

            sFilter = "zone = " + zrow_number.ToString();
            CfgDataSet.ph_amin_ioRow[] ph_amin_ioRow = (CfgDataSet.ph_amin_ioRow[])ds.ph_amin_io.Select(sFilter);
            foreach (CfgDataSet.ph_amin_ioRow hch_row in ph_amin_ioRow)
            {
                HochikiDev a = new HochikiDev(hch_row.address, hch_row.io_num, 0, ZBUS.DEVICES.PH_INPUT);
                if (!hochDevaddress.Contains(a))
                {
                    hochDevaddress.Add(a);
                }

            }

            sFilter = "zone = " + zrow_number.ToString();
            CfgDataSet.ph_bunsRow[] ph_bunsRow = (CfgDataSet.ph_bunsRow[])ds.ph_buns.Select(sFilter);
            foreach (CfgDataSet.ph_bunsRow hch_row in ph_bunsRow)
            {
                // The row is looked up again by its address key, and the address stored is the one
                // taken from the found row.
                var s = ds.ph_buns.FindByaddress(hch_row.address);
                if (!buncaddress.Contains(s.address))
                {
                    buncaddress.Add(s.address);
                }
            }
            // Parent nodes are scanned only when at least one address set is non-empty.
            if (maptaddress.Count > 0 || buncaddress.Count > 0 ||  hochDevaddress.Count > 0  )
            {
                if (ParentF.myNodeLst.Count > 0)
                    foreach (MyNodeTree p in ParentF.myNodeLst)
                    {
                        var s = new PelreVik.Common_forms.OpisDevice(p.Fulladr, p.Devadr, p.AdrA1, p.AdrA0, p.Name, p.Text, p.Isadapter, p.TypDevice);
                        // A node is tested first against the loop-device entries, then against
                        // card addresses or, if that fails, unit addresses; the last two tests
                        // compare only Devadr.
                        if (isDevInList(hochDevaddress, s))
                        {
                            AllLst.Add(s);
                            ZoneList.Items.Add(s.Text);
                        }

                        if (isDevInList(maptaddress, s))
                        {
                            AllLst.Add(s);
                            ZoneList.Items.Add(s.Text);

                        }
                        else if (isDevInList(buncaddress, s))
                        {
                            AllLst.Add(s);
                            ZoneList.Items.Add(s.Text);

                        }

                    }

            }


        }

        /// <summary>
        /// A node matches when Devadr equals h_dev, AdrA1 equals lc_dev, and AdrA0 equals
        /// io_number, with io_number 0 accepting any AdrA0. For example, an entry with h_dev 5,
        /// lc_dev 2 and io_number 0 matches nodes (5,2,0) and (5,2,3), while io_number 1 matches
        /// only (5,2,1). The scan stops at the first hit.
        /// </summary>
        private bool isDevInList(List<HochikiDev> hochDevaddress, PelreVik.Common_forms.OpisDevice dev)
        {
            bool isIn = false;

            for (int I = 0; I < hochDevaddress.Count; I++)
            {
                if ((dev.Devadr == (UInt64)hochDevaddress[I].h_dev) && (dev.AdrA1 == (UInt64)hochDevaddress[I].lc_dev) &&
                    ((dev.AdrA0 == (UInt64)hochDevaddress[I].io_number) ||(UInt64)hochDevaddress[I].io_number==0))
                {
                    isIn = true;
                    break;
                }
            }
            return isIn;
        }

        /// <summary>
        /// Address-only match: true when Devadr equals any listed address, found by a linear scan
        /// that stops at the first hit.
        /// </summary>
        private bool isDevInList(List<UInt64> maptaddress, PelreVik.Common_forms.OpisDevice dev)
        {
            bool isIn = false;

            for (int I = 0; I < maptaddress.Count; I++)
            {
                if (dev.Devadr == maptaddress[I])
                {
                    isIn = true;
                    break;
                }
            }
            return isIn;
        }



        private void ZoneList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ZoneList.Items.Count > 0)
            {
                // SelectedIndex can still be -1 when the list has items but none is highlighted.
                current_Node = ZoneList.SelectedIndex;
            }
            else
            {
                current_Node = -1;
            }
        }


        private void SelectZoneLst_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelectZoneLst.Items.Count > 0)
            {
                // Same rule as for ZoneList, applied to the selection list box.
                current_SNode = SelectZoneLst.SelectedIndex;
            }
            else
            {
                current_SNode = -1;
            }
        }

        /// <summary>
        /// Replaces the selection with every zone device except the two pump station types.
        /// </summary>
        private void AllSelect_Click(object sender, EventArgs e)
        {
            SelectdevLst.Clear();
            SelectZoneLst.Items.Clear();
            foreach (PelreVik.Common_forms.OpisDevice dev in AllLst)
            {
                if (dev.TypDevice != DEVICES.PUMP_STATION_3 && dev.TypDevice != DEVICES.PUMP_STATION_6)
                {
                    SelectdevLst.Add(dev);
                    SelectZoneLst.Items.Add(dev.Text);
                }
            }
        }

        /// <summary>
        /// The opposite of AllSelect_Click: replaces the selection with only the pump station
        /// devices.
        /// </summary>
        private void SelectBunc_Click(object sender, EventArgs e)
        {
            SelectdevLst.Clear();
            SelectZoneLst.Items.Clear();
            foreach (PelreVik.Common_forms.OpisDevice dev in AllLst)
            {
                if (dev.TypDevice == DEVICES.PUMP_STATION_3 || dev.TypDevice == DEVICES.PUMP_STATION_6)
                {
                    SelectdevLst.Add(dev);
                    SelectZoneLst.Items.Add(dev.Text);
                }
            }

        }

        private void AddSelected_Click(object sender, EventArgs e)
        {
            // current_Node indexes AllLst directly, because AllLst and ZoneList are filled
            // together in the same order.
            if (current_Node != -1)
            {
                // The device is added only if the selection does not already contain it, as judged
                // by OpisDevice equality.
                if (!SelectdevLst.Contains(AllLst[current_Node]))
                {
                    SelectdevLst.Add(AllLst[current_Node]);
                    SelectZoneLst.Items.Add(AllLst[current_Node].Text);
                }
            }
        }

        private void DelSelected_Click(object sender, EventArgs e)
        {
            if (current_SNode != -1)
            {
                // Nothing is removed unless the user confirms with OK; the list and the list box
                // are then trimmed at the same index to stay aligned.
                if (MessageBox.Show("Удалить событие ?", "Подтверждение", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {

                    SelectdevLst.RemoveAt(current_SNode);
                    SelectZoneLst.Items.RemoveAt(current_SNode);
                }
            }
        }

        /// <summary>
        /// Empties only the selection; the zone's device list and ZoneList stay as they are.
        /// </summary>
        private void ClearSelect_Click(object sender, EventArgs e)
        {
            SelectdevLst.Clear();
            SelectZoneLst.Items.Clear();

        }
    }
}
