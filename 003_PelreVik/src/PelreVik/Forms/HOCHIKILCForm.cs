using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ZBUS;

namespace PelreVik
{
    /// <summary>
    /// Редактор контроллера линии HOCHIKI (HOCHIKI_LC): список адресных устройств линии
    /// (таблица hochiki_devices), добавление и удаление устройств, правка каждого в HOCHIKIEditForm.
    /// </summary>
    public class HOCHIKILCForm : PHEForm
    {
        private CfgDataSet lcdata;
        private ulong fulladr;
        private bool isindependent;
        private bool conc_device;
        private string filename = "";
        private DataRow drow;
        private DataGridView devgrid;
        private readonly DeviceEditLayout layout;
        private readonly ComboBox TypeComboBox = new ComboBox();
        private readonly NumericUpDown DevAddressNumericUpDown = new NumericUpDown();

        public CfgDataSet DeviceData
        {
            get { return lcdata; }
        }

        public ulong DeviceAddress
        {
            set { layout.AddressNumericUpDown.Value = value & 0xFF; }
        }

        public string TargetFile
        {
            get { return filename; }
            set
            {
                filename = value;
                this.Text = "Контроллер линии HOCHIKI: " + value;
            }
        }

        public HOCHIKILCForm(ulong fadr, bool independent, bool conc_dev)
        {
            fulladr = fadr;
            isindependent = independent;
            conc_device = conc_dev;
            lcdata = new CfgDataSet();
            layout = new DeviceEditLayout(this, "Контроллер линии HOCHIKI", independent);
            layout.AddressNumericUpDown.Value = fadr & 0xFF;
            layout.OKBtn.Click += new EventHandler(OKBtn_Click);

            //панель добавления/правки/удаления устройств линии
            FlowLayoutPanel tools = new FlowLayoutPanel();
            tools.Dock = DockStyle.Top;
            tools.Height = 32;
            List<HOCHIKITypeItem> types = new List<HOCHIKITypeItem>();
            foreach (HOCHIKIDEVICES t in Enum.GetValues(typeof(HOCHIKIDEVICES)))
            {
                if (t != HOCHIKIDEVICES.UNKNOWN)
                    types.Add(new HOCHIKITypeItem(t));
            }
            TypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            TypeComboBox.Width = 200;
            DevAddressNumericUpDown.Minimum = 1;
            DevAddressNumericUpDown.Maximum = 127;
            DevAddressNumericUpDown.Width = 60;
            Button add = new Button();
            add.Text = "Добавить";
            add.Click += new EventHandler(AddButton_Click);
            Button edit = new Button();
            edit.Text = "Изменить";
            edit.Click += new EventHandler(EditButton_Click);
            Button del = new Button();
            del.Text = "Удалить";
            del.Click += new EventHandler(DeleteButton_Click);
            tools.Controls.AddRange(new Control[] { TypeComboBox, DevAddressNumericUpDown, add, edit, del });
            Controls.Add(tools);
            TypeComboBox.DisplayMember = "Text";
            TypeComboBox.ValueMember = "Type";
            TypeComboBox.DataSource = types;

            this.Shown += new EventHandler(HOCHIKILCForm_Shown);
            PelreVikMain.AddUserLogEntry("HOCHIKILCForm: создание формы");
        }

        private void HOCHIKILCForm_Shown(object sender, EventArgs e)
        {
            drow = layout.ShowDevice(lcdata, fulladr, ZBUSBase.GetTypeStringByCode(DEVICES.HOCHIKI_LC),
                isindependent ? "" : "PH_PANEL_MASTER", IsEForm);
            if (lcdata.ph_lc.FindByaddress(fulladr) == null)
            {
                DeviceEditLayout.AddRow(lcdata.ph_lc, "address", fulladr);
            }
            devgrid = layout.AddRows("Устройства линии", lcdata.hochiki_devices, "lc_address = " + fulladr.ToString(), "lc_address");
            devgrid.ReadOnly = true;
            devgrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            devgrid.CellDoubleClick += delegate { EditButton_Click(this, EventArgs.Empty); };
            layout.Changed += delegate { SetChanges(); };
            PelreVikMain.AddUserLogEntry("HOCHIKILCForm: показ, адрес " + fulladr.ToString());
        }

        /// <summary>
        /// Входы (true) и выходы (false) устройства по номерам, как их показывает HOCHIKIEditForm
        /// </summary>
        private static bool[] GetIO(HOCHIKIDEVICES type)
        {
            switch (type)
            {
                case HOCHIKIDEVICES.CHQ_AB:
                case HOCHIKIDEVICES.CHQ_BS_WS:
                    return new bool[] { false };
                case HOCHIKIDEVICES.CHQ_S:
                case HOCHIKIDEVICES.CHQ_Z_IS:
                    return new bool[] { true, true };
                case HOCHIKIDEVICES.CHQ_B:
                case HOCHIKIDEVICES.CHQ_R:
                    return new bool[] { false, false, true };
                case HOCHIKIDEVICES.CHQ_SIO:
                    return new bool[] { true, false };
                default:
                    return new bool[] { true };
            }
        }

        private void AddButton_Click(object sender, EventArgs e)
        {
            HOCHIKIDEVICES type = (HOCHIKIDEVICES)TypeComboBox.SelectedValue;
            ulong hadr = (ulong)DevAddressNumericUpDown.Value;
            if (lcdata.hochiki_devices.FindBylc_addresshdev_adr(fulladr, hadr) != null)
            {
                MessageBox.Show("Устройство с таким адресом уже есть в линии", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DeviceEditLayout.AddRow(lcdata.hochiki_devices, "lc_address", fulladr, "hdev_adr", hadr, "type", HOCHIKIBase.GetTypeStringByCode(type));
            bool[] io = GetIO(type);
            for (int i = 0; i < io.Length; i++)
            {
                DeviceEditLayout.AddRow(lcdata.hochiki_io, "lc_address", fulladr, "hdev_adr", hadr, "io_number", (byte)(i + 1),
                    "isinput", io[i], "text", "", "act_condition", "", "deact_condition", "");
            }
            PelreVikMain.AddUserLogEntry("HOCHIKILCForm: добавлено устройство " + HOCHIKIBase.GetTypeStringByCode(type) + " адрес " + hadr.ToString());
            SetChanges();
            EditDevice(hadr);
        }

        private void EditButton_Click(object sender, EventArgs e)
        {
            if (devgrid == null || devgrid.CurrentRow == null)
                return;
            EditDevice(Convert.ToUInt64(((DataRowView)devgrid.CurrentRow.DataBoundItem)["hdev_adr"]));
        }

        private void EditDevice(ulong hadr)
        {
            CfgDataSet.hochiki_devicesRow hrow = lcdata.hochiki_devices.FindBylc_addresshdev_adr(fulladr, hadr);
            if (hrow == null)
                return;
            HOCHIKIEditForm ef = new HOCHIKIEditForm(HOCHIKIBase.GetCodeByTypeString(hrow.type), fulladr, (int)hadr, isindependent, conc_device);
            ef.DenyAddressTypeEdit();
            ef.DeviceData.Merge(lcdata);
            ef.DeviceData.AcceptChanges();
            if (ef.ShowDialog() == DialogResult.OK)
            {
                lcdata.Merge(ef.DeviceData);
                SetChanges();
            }
            ef.ClearForFormClosing();
        }

        private void DeleteButton_Click(object sender, EventArgs e)
        {
            if (devgrid == null || devgrid.CurrentRow == null)
                return;
            ulong hadr = Convert.ToUInt64(((DataRowView)devgrid.CurrentRow.DataBoundItem)["hdev_adr"]);
            if (MessageBox.Show("Устройство " + hadr.ToString() + " будет удалено!\r\nПродолжить?", "Подтверждение",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            string sel = "lc_address = " + fulladr.ToString() + " AND hdev_adr = " + hadr.ToString();
            foreach (DataRow r in lcdata.hochiki_zones.Select(sel)) r.Delete();
            foreach (DataRow r in lcdata.hochiki_io.Select(sel)) r.Delete();
            foreach (DataRow r in lcdata.hochiki_devices.Select(sel)) r.Delete();
            PelreVikMain.AddUserLogEntry("HOCHIKILCForm: удалено устройство " + hadr.ToString());
            SetChanges();
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            layout.Save(drow);
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Очистка панели устройств при закрытии окна
        /// </summary>
        public void ClearDevicePanel()
        {
            layout.ClearTables();
        }

        public void DenyAddressEdit()
        {
            layout.AddressNumericUpDown.Enabled = false;
        }

        public void ResetChanges()
        {
            Text = Text.TrimEnd("*".ToCharArray());
        }

        public void SetChanges()
        {
            Text = Text.TrimEnd("*".ToCharArray()) + "*";
            if (isindependent)
            {
                lcdata.AcceptChanges();
            }
        }
    }
}
