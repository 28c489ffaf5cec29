using System;
using System.Data;
using System.Windows.Forms;
using ZBUS;

namespace PelreVik
{
    /// <summary>
    /// Редактор локального пульта управления АЛПУ контроллера "Зевс-КЛО" (ZEUS_LOCAL_PANEL):
    /// строка zeus_alpu (отключение звука) и управляемые пультом группы alpu_groups из групп КЛО.
    /// </summary>
    public class ZeusALPUForm : Form
    {
        private CfgDataSet alpudata;
        private ulong fulladr;
        private bool isindependent;
        private DataRow drow;
        private CheckedListBox groupsList;
        private readonly DeviceEditLayout layout;

        public CfgDataSet DeviceData
        {
            get { return alpudata; }
        }

        public ulong DeviceAddress
        {
            set { layout.AddressNumericUpDown.Value = value & 0xFF; }
        }

        public ZeusALPUForm(ulong fadr, bool independent)
        {
            fulladr = fadr;
            isindependent = independent;
            alpudata = new CfgDataSet();
            layout = new DeviceEditLayout(this, "АЛПУ " + ZBUSBase.GetAddressString(fadr), independent);
            layout.AddressNumericUpDown.Value = fadr & 0xFF;
            layout.OKBtn.Click += new EventHandler(OKBtn_Click);
            this.Shown += new EventHandler(ZeusALPUForm_Shown);
            PelreVikMain.AddUserLogEntry("ZeusALPUForm: создание");
        }

        private void ZeusALPUForm_Shown(object sender, EventArgs e)
        {
            drow = layout.ShowDevice(alpudata, fulladr, ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_LOCAL_PANEL), "ZEUS_KLO_MASTER", false);
            if (alpudata.zeus_alpu.FindByaddress(fulladr) == null)
            {
                DeviceEditLayout.AddRow(alpudata.zeus_alpu, "address", fulladr, "sound_off", false);
            }
            layout.AddRows("АЛПУ", alpudata.zeus_alpu, "address = " + fulladr.ToString(), "address");
            groupsList = layout.AddGroupList("Группы", alpudata.groups_g, "klo_address = " + (fulladr >> 8).ToString(),
                alpudata.alpu_groups, "alpu_address", fulladr);
            PelreVikMain.AddUserLogEntry("ZeusALPUForm: показ, адрес " + fulladr.ToString());
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            layout.Save(drow);
            DeviceEditLayout.SaveGroupList(groupsList, alpudata.alpu_groups, "alpu_address", fulladr);
            DialogResult = DialogResult.OK;
            PelreVikMain.AddUserLogEntry("ZeusALPUForm: изменения подтверждены");
        }

        public void DenyAddressEdit()
        {
            layout.AddressNumericUpDown.Enabled = false;
        }
    }
}
