using System;
using System.Data;
using System.Windows.Forms;
using ZBUS;

namespace PelreVik.Ver1_0
{
    /// <summary>
    /// Редактор модуля входов "Посейдон-Н-АМ" с прошивкой PRM-1 (PH_INPUT): 8 входов таблицы ph_amin_io
    /// правятся прямо в строках (поля режима сброса и перезапроса появились только в PRM-2 и скрыты).
    /// </summary>
    public class AMInputForm : PelreVik.AMInputForm
    {
        private CfgDataSet amdata;
        private ulong fulladr;
        private bool isindependent;
        private string filename = "";
        private DataRow drow;
        private readonly DeviceEditLayout layout;

        public CfgDataSet DeviceData
        {
            get { return amdata; }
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
                this.Text = "Посейдон-Н-АМ (входы): " + value;
            }
        }

        public AMInputForm(ulong fadr, bool independent, bool conc_dev)
        {
            fulladr = fadr;
            isindependent = independent;
            amdata = new CfgDataSet();
            layout = new DeviceEditLayout(this, "Посейдон-Н-АМ (входы)", independent);
            layout.AddressNumericUpDown.Value = fadr & 0xFF;
            layout.OKBtn.Click += new EventHandler(OKBtn_Click);
            this.Shown += new EventHandler(AMInputForm_Shown);
            PelreVikMain.AddUserLogEntry("AMInputForm: создание формы");
        }

        private void AMInputForm_Shown(object sender, EventArgs e)
        {
            drow = layout.ShowDevice(amdata, fulladr, ZBUSBase.GetTypeStringByCode(DEVICES.PH_INPUT),
                isindependent ? "" : "PH_PANEL_MASTER", IsEForm);
            Ver2_0.AMInputForm.AddInputRows(amdata, fulladr);
            layout.AddRows("Модуль", amdata.ph_amin, "address = " + fulladr.ToString(), "address");
            layout.AddRows("Входы", amdata.ph_amin_io, "address = " + fulladr.ToString(), "address", "fireResetFlag", "offPowerTime", "timeIgnore");
            layout.Changed += delegate { SetChanges(); };
            PelreVikMain.AddUserLogEntry("AMInputForm: показ, адрес " + fulladr.ToString());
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
                amdata.AcceptChanges();
            }
        }
    }
}
