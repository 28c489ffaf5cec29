using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ZBUS;

namespace PelreVik.Ver1_0
{
    /// <summary>
    /// Редактор модуля выходов "Посейдон-Н-АМ" с прошивкой PRM-1 (PH_OUTPUT_VOLTAGE, PH_OUTPUT_RELAY):
    /// 8 выходов таблицы ph_amout_io, каждый показан через модель AmOutput (сохранение - её Save).
    /// </summary>
    public class AMOutputForm : PelreVik.AMOutputForm
    {
        private CfgDataSet amdata;
        private ulong fulladr;
        private bool isindependent;
        private string filename = "";
        private DataRow drow;
        private List<AmOutput> outputs;
        private DEVICES devtype;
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
                this.Text = "Посейдон-Н-АМ (выходы): " + value;
            }
        }

        public AMOutputForm(ulong fadr, bool independent, DEVICES type)
        {
            fulladr = fadr;
            devtype = type;
            isindependent = independent;
            amdata = new CfgDataSet();
            layout = new DeviceEditLayout(this, "Посейдон-Н-АМ (выходы)", independent);
            layout.AddressNumericUpDown.Value = fadr & 0xFF;
            layout.OKBtn.Click += new EventHandler(OKBtn_Click);
            this.Shown += new EventHandler(AMOutputForm_Shown);
            PelreVikMain.AddUserLogEntry("AMOutputForm: создание формы");
        }

        private void AMOutputForm_Shown(object sender, EventArgs e)
        {
            drow = layout.ShowDevice(amdata, fulladr, ZBUSBase.GetTypeStringByCode(devtype),
                isindependent ? "" : "PH_PANEL_MASTER", IsEForm);
            Ver2_0.AMOutputForm.AddOutputRows(amdata, fulladr, devtype);
            outputs = new List<AmOutput>();
            foreach (CfgDataSet.ph_amout_ioRow row in amdata.ph_amout_io.Select("address = " + fulladr.ToString(), "io_num ASC"))
            {
                outputs.Add(new AmOutput(row, fulladr));
            }
            layout.AddRows("Модуль", amdata.ph_amout, "address = " + fulladr.ToString(), "address");
            DataGridView grid = layout.AddGrid("Выходы", outputs, "HaveLoadErrors");
            DeviceEditLayout.ComboColumn(grid, "Activation", AmOutput.GetActivations(), "Key", "Value");
            layout.Changed += delegate { SetChanges(); };
            PelreVikMain.AddUserLogEntry("AMOutputForm: показ, адрес " + fulladr.ToString());
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            layout.EndEdit();
            foreach (AmOutput output in outputs)
            {
                output.Save();
            }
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
