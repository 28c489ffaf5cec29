using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ZBUS;

namespace PelreVik.Ver2_0
{
    /// <summary>
    /// Редактор модуля входов "Посейдон-Н-АМ" с прошивкой PRM-2 (PH_INPUT): 8 входов таблицы ph_amin_io,
    /// каждый показан через модель AmInput (проверка и сохранение - её Validate/Save).
    /// </summary>
    public class AMInputForm : PelreVik.AMInputForm
    {
        private CfgDataSet amdata;
        private ulong fulladr;
        private bool isindependent;
        private string filename = "";
        private DataRow drow;
        private List<AmInput> inputs;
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
            AddInputRows(amdata, fulladr);
            inputs = new List<AmInput>();
            foreach (CfgDataSet.ph_amin_ioRow row in amdata.ph_amin_io.Select("address = " + fulladr.ToString(), "io_num ASC"))
            {
                inputs.Add(new AmInput(amdata, row, fulladr));
            }
            layout.AddRows("Модуль", amdata.ph_amin, "address = " + fulladr.ToString(), "address");
            DataGridView grid = layout.AddGrid("Входы", inputs, "HaveLoadErrors");
            DeviceEditLayout.ComboColumn(grid, "Type", AmInput.GetTypes(), "Key", "Value");
            DeviceEditLayout.ComboColumn(grid, "Scheme", AmInput.GetSchemes(), "Key", "Value");
            DeviceEditLayout.ComboColumn(grid, "FireResetFlag", AmInput.GetFireResetFlag(), "Key", "Value");
            layout.Changed += delegate { SetChanges(); };
            PelreVikMain.AddUserLogEntry("AMInputForm: показ, адрес " + fulladr.ToString());
        }

        /// <summary>
        /// Заводит строку модуля и 8 строк входов, если их нет
        /// </summary>
        internal static void AddInputRows(CfgDataSet data, ulong adr)
        {
            string none = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES);
            if (data.ph_amin.FindByaddress(adr) == null)
            {
                DeviceEditLayout.AddRow(data.ph_amin, "address", adr, "flagControl", 1, "numberZone", 0, "textZone", "");
            }
            for (int i = 1; i <= 8; i++)
            {
                if (DeviceEditLayout.FindRow(data.ph_amin_io, "address = " + adr.ToString() + " AND io_num = " + i.ToString()) == null)
                {
                    DeviceEditLayout.AddRow(data.ph_amin_io, "address", adr, "io_num", i, "enabled", false, "io_typ", false,
                        "isnormalclosed", false, "zone", 0, "threshold1", none, "threshold2", none, "norm", none, "text", "");
                }
            }
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            layout.EndEdit();
            foreach (AmInput input in inputs)
            {
                string err = input.Validate();
                if (err != null)
                {
                    MessageBox.Show(err, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            foreach (AmInput input in inputs)
            {
                input.Save();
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
