using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ZBUS;

namespace PelreVik.Ver2_0
{
    /// <summary>
    /// Редактор модуля выходов "Посейдон-Н-АМ" с прошивкой PRM-2/PRM-4 (PH_OUTPUT_VOLTAGE, PH_OUTPUT_RELAY):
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

        /// <summary>
        /// Номер прошивки модуля
        /// </summary>
        public uint ModifiVer { get; set; }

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

        public AMOutputForm(ulong fadr, bool independent, DEVICES type, bool conc_dev)
        {
            fulladr = fadr;
            devtype = type;
            ModifiVer = 2;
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
            AddOutputRows(amdata, fulladr, devtype);
            outputs = new List<AmOutput>();
            foreach (CfgDataSet.ph_amout_ioRow row in amdata.ph_amout_io.Select("address = " + fulladr.ToString(), "io_num ASC"))
            {
                outputs.Add(new AmOutput(this, row, fulladr, ModifiVer));
            }
            layout.AddRows("Модуль", amdata.ph_amout, "address = " + fulladr.ToString(), "address");
            DataGridView grid = layout.AddGrid("Выходы", outputs, "HaveLoadErrors");
            DeviceEditLayout.ComboColumn(grid, "ActivationC", AmOutput.GetActivationsC(), "Key", "Value");
            layout.Changed += delegate { SetChanges(); };
            PelreVikMain.AddUserLogEntry("AMOutputForm: показ, адрес " + fulladr.ToString());
        }

        /// <summary>
        /// Заводит строку модуля и 8 строк выходов, если их нет
        /// </summary>
        internal static void AddOutputRows(CfgDataSet data, ulong adr, DEVICES type)
        {
            string none = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES);
            if (data.ph_amout.FindByaddress(adr) == null)
            {
                DeviceEditLayout.AddRow(data.ph_amout, "address", adr, "flagControl", 1, "numberZone", 0, "textZone", "",
                    "modification", ZBUSBase.GetTypeStringByCode(type));
            }
            for (int i = 1; i <= 8; i++)
            {
                if (DeviceEditLayout.FindRow(data.ph_amout_io, "address = " + adr.ToString() + " AND io_num = " + i.ToString()) == null)
                {
                    DeviceEditLayout.AddRow(data.ph_amout_io, "address", adr, "io_num", i, "activation", none, "deactivation", none,
                        "activationMessage", none, "deactivationMessage", none, "delay", 0, "duration", 0,
                        "control_overload", false, "controlZone", 0, "offZone", 0, "text", "");
                }
            }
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
