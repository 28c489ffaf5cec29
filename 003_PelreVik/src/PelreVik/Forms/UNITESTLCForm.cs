using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ZBUS;

namespace PelreVik
{
    /// <summary>
    /// Редактор контроллера линии КШ-Ю (UNITEST_LC): список адресных устройств АУ линии
    /// (таблица unitest_device), удаление устройств, правка каждого в UNITESTEditForm.
    /// </summary>
    public class UNITESTLCForm : PHEForm
    {
        private CfgDataSet lcdata;
        private ulong fulladr;
        private bool isindependent;
        private bool conc_device;
        private string filename = "";
        private DataRow drow;
        private DataGridView devgrid;
        private readonly DeviceEditLayout layout;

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
                this.Text = "Контроллер линии КШ-Ю (UNITEST): " + value;
            }
        }

        public UNITESTLCForm(ulong fadr, bool independent, bool conc_dev)
        {
            fulladr = fadr;
            isindependent = independent;
            conc_device = conc_dev;
            lcdata = new CfgDataSet();
            layout = new DeviceEditLayout(this, "Контроллер линии КШ-Ю (UNITEST)", independent);
            layout.AddressNumericUpDown.Value = fadr & 0xFF;
            layout.OKBtn.Click += new EventHandler(OKBtn_Click);

            //панель правки/удаления устройств линии (устройства добавляются загрузкой файла КШ-Ю в FireRouterForm)
            FlowLayoutPanel tools = new FlowLayoutPanel();
            tools.Dock = DockStyle.Top;
            tools.Height = 32;
            Button edit = new Button();
            edit.Text = "Изменить";
            edit.Click += new EventHandler(EditButton_Click);
            Button del = new Button();
            del.Text = "Удалить";
            del.Click += new EventHandler(DeleteButton_Click);
            tools.Controls.AddRange(new Control[] { edit, del });
            Controls.Add(tools);

            this.Shown += new EventHandler(UNITESTLCForm_Shown);
            PelreVikMain.AddUserLogEntry("UNITESTLCForm: создание формы");
        }

        private void UNITESTLCForm_Shown(object sender, EventArgs e)
        {
            drow = layout.ShowDevice(lcdata, fulladr, ZBUSBase.GetTypeStringByCode(DEVICES.UNITEST_LC),
                isindependent ? "" : "PH_PANEL_MASTER", IsEForm);
            if (lcdata.pu_lc.FindByaddress(fulladr) == null)
            {
                DeviceEditLayout.AddRow(lcdata.pu_lc, "address", fulladr, "reservAddress", 0, "typAddressLine", 1);
            }
            devgrid = layout.AddRows("Устройства линии", lcdata.unitest_device, "lc_address = " + fulladr.ToString(), "lc_address");
            devgrid.ReadOnly = true;
            devgrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            devgrid.CellDoubleClick += delegate { EditButton_Click(this, EventArgs.Empty); };
            layout.Changed += delegate { SetChanges(); };
            PelreVikMain.AddUserLogEntry("UNITESTLCForm: показ, адрес " + fulladr.ToString());
        }

        private void EditButton_Click(object sender, EventArgs e)
        {
            if (devgrid == null || devgrid.CurrentRow == null)
                return;
            EditDevice(Convert.ToUInt64(((DataRowView)devgrid.CurrentRow.DataBoundItem)["hdev_adr"]));
        }

        private void EditDevice(ulong hadr)
        {
            CfgDataSet.unitest_deviceRow hrow = lcdata.unitest_device.FindBylc_addresshdev_adr(fulladr, hadr);
            if (hrow == null)
                return;
            UNITESTEditForm ef = new UNITESTEditForm(UNITESTBase.GetCodeByTypeString(hrow.type), fulladr, (int)hadr, isindependent, conc_device);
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
            foreach (DataRow r in lcdata.unitest_zones.Select("lc_adress = " + fulladr.ToString() + " AND hdev_adr = " + hadr.ToString())) r.Delete();
            foreach (DataRow r in lcdata.unitest_io.Select(sel)) r.Delete();
            foreach (DataRow r in lcdata.unitest_device.Select(sel)) r.Delete();
            PelreVikMain.AddUserLogEntry("UNITESTLCForm: удалено устройство " + hadr.ToString());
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
