using System;
using System.Data;
using System.Windows.Forms;
using ZBUS;

namespace PelreVik
{
    /// <summary>
    /// Редактор пульта удалённого оператора (REMOTE_TABLE): строка устройства в таблице devices
    /// (уровень задаёт MasterIDString открывшего окна) и tcp_ip для Е-исполнения.
    /// </summary>
    public class RemoteTableFormN : PHEForm
    {
        private CfgDataSet tabledata;
        private ulong fulladr;
        private bool isindependent;
        private string filename = "";
        private DataRow drow;
        private readonly DeviceEditLayout layout;

        public CfgDataSet DeviceData
        {
            get { return tabledata; }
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
                this.Text = "Пульт удалённого оператора: " + value;
            }
        }

        /// <summary>
        /// Идентификатор уровня ведущего прибора для строки устройства
        /// </summary>
        public string MasterIDString = "";

        public RemoteTableFormN(ulong fadr, bool independent)
        {
            fulladr = fadr;
            isindependent = independent;
            tabledata = new CfgDataSet();
            layout = new DeviceEditLayout(this, "Пульт удалённого оператора", independent);
            layout.AddressNumericUpDown.Value = fadr & 0xFF;
            layout.OKBtn.Click += new EventHandler(OKBtn_Click);
            this.Shown += new EventHandler(RemoteTableFormN_Shown);
            PelreVikMain.AddUserLogEntry("RemoteTableFormN: создание формы");
        }

        private void RemoteTableFormN_Shown(object sender, EventArgs e)
        {
            string type = ZBUSBase.GetTypeStringByCode(DEVICES.REMOTE_TABLE);
            drow = layout.ShowDevice(tabledata, fulladr, type, MasterIDString, IsEForm);
            layout.Changed += delegate { SetChanges(); };
            PelreVikMain.AddUserLogEntry("RemoteTableFormN: показ, адрес " + fulladr.ToString());
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            layout.Save(drow);
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Дополнительная явная очистка при закрытии
        /// </summary>
        public void ClearForFormClosing()
        {
            this.Dispose(true);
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
                tabledata.AcceptChanges();
            }
        }
    }
}
