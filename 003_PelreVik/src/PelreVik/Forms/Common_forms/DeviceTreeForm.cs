using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZBUS;

namespace PelreVik
{
    /// <summary>
    /// Выбор устройства (и одной из его зон), к которому привязывается событие таблицы состояния устройства ModBus
    /// (ModBusDeviceSForm): дерево устройств набора ds под адаптером, зоны выбранного устройства.
    /// </summary>
    public class DeviceTreeForm : Form
    {
        /// <summary>
        /// Данные конфигурации
        /// </summary>
        public CfgDataSet ds;
        /// <summary>
        /// Адрес адаптера (подпись узлов)
        /// </summary>
        public ulong AdapterAddress;
        /// <summary>
        /// Выбран сам адаптер
        /// </summary>
        public bool sel_adapter;
        /// <summary>
        /// Строка адреса выбранного устройства
        /// </summary>
        public string sel_address = "";
        /// <summary>
        /// Полный адрес выбранного устройства
        /// </summary>
        public ulong sel_dev_address;
        /// <summary>
        /// Подпись выбранного устройства
        /// </summary>
        public string sel_label = "";
        /// <summary>
        /// Номер выбранной зоны
        /// </summary>
        public ushort num_sel_zon;
        /// <summary>
        /// Подпись выбранной зоны
        /// </summary>
        public string sel_zone_number = "Не задано";
        /// <summary>
        /// Индекс выбранной зоны в узле (-1 - зона не выбрана)
        /// </summary>
        public int curr_ind_zon = -1;
        /// <summary>
        /// Выбранный узел
        /// </summary>
        public MyNodeTree currNode;
        /// <summary>
        /// Узел, выбранный в прошлый раз
        /// </summary>
        public MyNodeTree currNewnode;

        private readonly int mode;
        private readonly TreeView DevicesTreeView = new TreeView();
        private readonly ListBox ZonesListBox = new ListBox();

        public DeviceTreeForm(int mode)
        {
            this.mode = mode;
            Text = "Выбор устройства";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(600, 420);

            SplitContainer split = new SplitContainer();
            split.Dock = DockStyle.Fill;
            split.Size = ClientSize;
            split.SplitterDistance = 380;
            DevicesTreeView.Dock = DockStyle.Fill;
            DevicesTreeView.HideSelection = false;
            DevicesTreeView.AfterSelect += new TreeViewEventHandler(DevicesTreeView_AfterSelect);
            ZonesListBox.Dock = DockStyle.Fill;
            split.Panel1.Controls.Add(DevicesTreeView);
            split.Panel2.Controls.Add(ZonesListBox);
            Panel buttons = new Panel();
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 38;
            Button ok = new Button();
            ok.Text = "ОК";
            ok.Location = new Point(420, 6);
            ok.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            ok.Click += new EventHandler(OKBtn_Click);
            Button cancel = new Button();
            cancel.Text = "Отмена";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.Location = new Point(510, 6);
            cancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            CancelButton = cancel;
            Controls.Add(split);
            Controls.Add(buttons);
            Shown += new EventHandler(DeviceTreeForm_Shown);
        }

        private void DeviceTreeForm_Shown(object sender, EventArgs e)
        {
            DevicesTreeView.BeginUpdate();
            TreeNodeCollection top = DevicesTreeView.Nodes;
            if (AdapterAddress != 0)
            {
                MyNodeTree adnode = new MyNodeTree(AdapterAddress.ToString() + ": : " + ZBUSBase.GetTypeAStringByCode(DEVICES.MODBUS_ADAPTER_RW),
                    AdapterAddress, AdapterAddress, 0, 0, 0, Zone_Type_in_ModBus.Zone_Not, "", true, DEVICES.MODBUS_ADAPTER_RW);
                DevicesTreeView.Nodes.Add(adnode);
                top = adnode.Nodes;
            }
            AddDevices(top, 0);
            DevicesTreeView.ExpandAll();
            DevicesTreeView.EndUpdate();
            //выделяем устройство, выбранное ранее
            foreach (TreeNode node in DevicesTreeView.Nodes)
            {
                if (SelectNode(node))
                    break;
            }
            PelreVikMain.AddUserLogEntry("DeviceTreeForm: выбор устройства, режим " + mode.ToString());
        }

        /// <summary>
        /// Узлы устройств с адресами под parentadr (рекурсивно)
        /// </summary>
        private void AddDevices(TreeNodeCollection nodes, ulong parentadr)
        {
            string sel = String.Format("(address > {0}) AND (address < {1})", parentadr << 8, (parentadr + 1) << 8);
            foreach (CfgDataSet.devicesRow row in ds.devices.Select(sel, "address ASC"))
            {
                DEVICES type = ZBUSBase.GetCodeByTypeString(row.type);
                MyNodeTree node = new MyNodeTree(AdapterAddress.ToString() + ": " + ZBUSBase.GetAddressString(row.address) + ": " +
                    ZBUSBase.GetTypeAStringByCode(type), row.address, row.address, 0, 0, 0, Zone_Type_in_ModBus.Zone_Not, "", false, type);
                AddZones(node, row.address);
                nodes.Add(node);
                AddDevices(node.Nodes, row.address);
            }
        }

        /// <summary>
        /// Зоны устройства: зона контроля и зоны срабатывания из таблиц устройства
        /// </summary>
        private void AddZones(MyNodeTree node, ulong adr)
        {
            AddZones(node, ds.ph_mapt, "address = " + adr, "zone", Zone_Type_in_ModBus.Zone_Kontrol);
            AddZones(node, ds.ph_buns, "address = " + adr, "zone", Zone_Type_in_ModBus.Zone_Kontrol);
            AddZones(node, ds.ph_amin_io, "address = " + adr, "zone", Zone_Type_in_ModBus.Zone_Kontrol);
            AddZones(node, ds.mapt_zones, "mapt_address = " + adr, "zone_number", Zone_Type_in_ModBus.Zone_Work);
            AddZones(node, ds.buns_zones, "buns_address = " + adr, "zone", Zone_Type_in_ModBus.Zone_Work);
            AddZones(node, ds.modules_zones, "address = " + adr, "zone_number", Zone_Type_in_ModBus.Zone_Work);
        }

        private void AddZones(MyNodeTree node, DataTable table, string sel, string column, Zone_Type_in_ModBus type)
        {
            foreach (DataRow row in table.Select(sel))
            {
                uint zone = Convert.ToUInt32(row[column]);
                if (zone == 0)
                    continue;
                CfgDataSet.zones_fRow zrow = ds.zones_f.FindBynumber((ushort)zone);
                node.Add(zone, type, zrow != null ? zrow.text : "");
            }
        }

        private bool SelectNode(TreeNode node)
        {
            MyNodeTree mnode = node as MyNodeTree;
            if (mnode != null && ((sel_adapter && mnode.Isadapter) || (!sel_adapter && !mnode.Isadapter && sel_dev_address != 0 && mnode.Fulladr == sel_dev_address)))
            {
                DevicesTreeView.SelectedNode = node;
                return true;
            }
            foreach (TreeNode child in node.Nodes)
            {
                if (SelectNode(child))
                    return true;
            }
            return false;
        }

        private void DevicesTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            ZonesListBox.Items.Clear();
            ZonesListBox.Items.Add("Не задано");
            MyNodeTree node = e.Node as MyNodeTree;
            if (node != null)
            {
                for (int i = 0; i < node.Count(); i++)
                {
                    ZonesListBox.Items.Add(ZoneLabel(node, i));
                    if (node.GetZoneNumber(i) == num_sel_zon)
                        ZonesListBox.SelectedIndex = i + 1;
                }
            }
            if (ZonesListBox.SelectedIndex < 0)
                ZonesListBox.SelectedIndex = 0;
        }

        private static string ZoneLabel(MyNodeTree node, int i)
        {
            return string.Format("Зона {0} ({2}) {1} ", node.GetZoneNumber(i), node.GetZoneName(i), StaticFunction.GetStringByCode(node.GetZoneType(i)));
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            currNode = DevicesTreeView.SelectedNode as MyNodeTree;
            if (currNode == null)
            {
                MessageBox.Show("Не выбрано устройство", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            sel_adapter = currNode.Isadapter;
            sel_dev_address = currNode.Fulladr;
            sel_address = sel_adapter ? AdapterAddress.ToString() : AdapterAddress.ToString() + ": " + ZBUSBase.GetAddressString(currNode.Fulladr);
            sel_label = currNode.Text;
            curr_ind_zon = ZonesListBox.SelectedIndex - 1;
            if (curr_ind_zon >= 0)
            {
                num_sel_zon = (ushort)currNode.GetZoneNumber(curr_ind_zon);
                sel_zone_number = ZoneLabel(currNode, curr_ind_zon);
            }
            else
            {
                num_sel_zon = 0;
                sel_zone_number = "Не задано";
            }
            currNewnode = currNode;
            DialogResult = DialogResult.OK;
        }
    }
}
