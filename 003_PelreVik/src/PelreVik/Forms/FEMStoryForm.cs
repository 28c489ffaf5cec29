using System;
using System.Data;
using System.Windows.Forms;
using ZBUS;

namespace PelreVik
{
    /// <summary>
    /// Редактор этажного прибора (устройство управления двухшахтного склада ДК-85, FEM_STORY).
    /// Прибор занимает два адреса; его данные - строки таблицы devices (и tcp_ip для Е-исполнения).
    /// </summary>
    public class FEMStoryForm : PHEForm
    {
        private CfgDataSet storydata;
        private ulong fulladr;
        private bool isindependent;
        private string filename = "";
        private DataRow drow;
        private readonly DeviceEditLayout layout;

        public CfgDataSet DeviceData
        {
            get { return storydata; }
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
                this.Text = "Этажный прибор: " + value;
            }
        }

        public FEMStoryForm(ulong fadr, bool independent, bool conc_dev)
        {
            fulladr = fadr;
            isindependent = independent;
            storydata = new CfgDataSet();
            layout = new DeviceEditLayout(this, "Этажный прибор", independent);
            layout.AddressNumericUpDown.Value = fadr & 0xFF;
            layout.OKBtn.Click += new EventHandler(OKBtn_Click);
            this.Shown += new EventHandler(FEMStoryForm_Shown);
            PelreVikMain.AddUserLogEntry("FEMStoryForm: создание формы");
        }

        private void FEMStoryForm_Shown(object sender, EventArgs e)
        {
            string type = ZBUSBase.GetTypeStringByCode(DEVICES.FEM_STORY);
            drow = layout.ShowDevice(storydata, fulladr, type, isindependent ? "" : "PH_PANEL_MASTER", IsEForm);
            layout.AddRows("Устройство", storydata.devices, "address = " + fulladr.ToString() + " OR address = " + (fulladr + 1).ToString(),
                "address", "type", "level_id", "adapter_address", "NumPR");
            layout.Changed += delegate { SetChanges(); };
            PelreVikMain.AddUserLogEntry("FEMStoryForm: показ, адрес " + fulladr.ToString());
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            layout.Save(drow);
            DialogResult = DialogResult.OK;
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
                storydata.AcceptChanges();
            }
        }
    }
}
