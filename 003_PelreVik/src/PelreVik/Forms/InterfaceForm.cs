using System;
using System.Data;
using System.Windows.Forms;
using ZBUS;

namespace PelreVik
{
    /// <summary>
    /// Сетевые параметры прибора (строка таблицы tcp_ip по адресу прибора).
    /// Данные передаются через поле ds и забираются из него после ОК.
    /// </summary>
    public class InterfaceForm : Form
    {
        /// <summary>
        /// Набор данных, в котором правятся сетевые параметры
        /// </summary>
        public CfgDataSet ds;
        private ulong fulladr;
        private DEVICES devtype;
        private DataRow drow;
        private readonly DeviceEditLayout layout;

        public InterfaceForm(ulong fadr, DEVICES type, int index)
        {
            fulladr = fadr;
            devtype = type;
            layout = new DeviceEditLayout(this, "Сетевые параметры: " + ZBUSBase.GetTypeStringByCode(type) + " " + ZBUSBase.GetAddressString(fadr), false);
            layout.AddressNumericUpDown.Value = fadr & 0xFF;
            layout.DescriptionTextBox.Enabled = false;
            layout.OKBtn.Click += new EventHandler(OKBtn_Click);
            this.Shown += new EventHandler(InterfaceForm_Shown);
        }

        private void InterfaceForm_Shown(object sender, EventArgs e)
        {
            drow = DeviceEditLayout.DeviceRow(ds, fulladr, ZBUSBase.GetTypeStringByCode(devtype), "");
            if (DeviceEditLayout.FindRow(ds.tcp_ip, "address = " + fulladr.ToString()) == null)
            {
                DeviceEditLayout.AddRow(ds.tcp_ip, "address", fulladr, "IPAdres", "0.0.0.0", "Maska", "255.255.255.0", "Shlus", "0.0.0.0",
                    "PortIn", 7500, "PortOut", 6500);
            }
            layout.AddRows("Сетевые параметры", ds.tcp_ip, "address = " + fulladr.ToString(), "address");
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            layout.EndEdit();
            layout.DescriptionTextBox.Text = drow.IsNull("Description") ? "" : drow["Description"].ToString();
            layout.Save(drow);
            DialogResult = DialogResult.OK;
        }
    }
}
