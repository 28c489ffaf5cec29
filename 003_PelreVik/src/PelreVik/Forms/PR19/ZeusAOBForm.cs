using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ZBUS;

namespace PelreVik
{
    /// <summary>
    /// Редактор адресного охранного блока АОБ контроллера "Зевс-КЛО" (ZEUS_AOB): строка zeus_aob (БВИ, ЛПУ),
    /// 8 шлейфов zeus_loop и "вечерние" группы lpu_groups из групп КЛО.
    /// Привязка шлейфов к зонам делается в окне КЛО.
    /// </summary>
    public class ZeusAOBForm : Form
    {
        private const int LOOP_COUNT = 8;

        private CfgDataSet aobdata;
        private ulong fulladr;
        private bool isindependent;
        private DataRow drow;
        private CheckedListBox groupsList;
        private readonly DeviceEditLayout layout;

        public CfgDataSet DeviceData
        {
            get { return aobdata; }
        }

        public ulong DeviceAddress
        {
            set { layout.AddressNumericUpDown.Value = value & 0xFF; }
        }

        public ZeusAOBForm(ulong fadr, bool independent)
        {
            fulladr = fadr;
            isindependent = independent;
            aobdata = new CfgDataSet();
            layout = new DeviceEditLayout(this, "АОБ " + ZBUSBase.GetAddressString(fadr), independent);
            layout.AddressNumericUpDown.Value = fadr & 0xFF;
            layout.OKBtn.Click += new EventHandler(OKBtn_Click);
            this.Shown += new EventHandler(ZeusAOBForm_Shown);
            PelreVikMain.AddUserLogEntry("ZeusAOBForm: создание");
        }

        private void ZeusAOBForm_Shown(object sender, EventArgs e)
        {
            drow = layout.ShowDevice(aobdata, fulladr, ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_AOB), "ZEUS_KLO_MASTER", false);
            if (aobdata.zeus_aob.FindByaddress(fulladr) == null)
            {
                DeviceEditLayout.AddRow(aobdata.zeus_aob, "address", fulladr, "has_bvi", false, "has_lpu", false);
            }
            string notused = ZBUSBase.GetZeusLoopTypeStringByCode(ZEUS_LOOP_TYPE.ZEUSLOOP_NOT_USED);
            for (int i = 1; i <= LOOP_COUNT; i++)
            {
                if (DeviceEditLayout.FindRow(aobdata.zeus_loop, "aob_address = " + fulladr.ToString() + " AND loop_number = " + i.ToString()) == null)
                {
                    DeviceEditLayout.AddRow(aobdata.zeus_loop, "aob_address", fulladr, "loop_number", i, "type", notused,
                        "scheme", 1, "zone", 0, "text", "");
                }
            }
            layout.AddRows("АОБ", aobdata.zeus_aob, "address = " + fulladr.ToString(), "address");
            DataGridView loops = layout.AddRows("Шлейфы", aobdata.zeus_loop, "aob_address = " + fulladr.ToString(), "aob_address", "zone");
            List<string> types = new List<string>();
            foreach (ZEUS_LOOP_TYPE t in Enum.GetValues(typeof(ZEUS_LOOP_TYPE)))
            {
                types.Add(ZBUSBase.GetZeusLoopTypeStringByCode(t));
            }
            DeviceEditLayout.ComboColumn(loops, "type", types, null, null);
            DeviceEditLayout.AfterColumns(loops, delegate
            {
                if (loops.Columns.Contains("loop_number"))
                    loops.Columns["loop_number"].ReadOnly = true;
            });
            groupsList = layout.AddGroupList("Вечерние группы", aobdata.groups_g, "klo_address = " + (fulladr >> 8).ToString(),
                aobdata.lpu_groups, "aob_address", fulladr);
            PelreVikMain.AddUserLogEntry("ZeusAOBForm: показ, адрес " + fulladr.ToString());
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            layout.Save(drow);
            DeviceEditLayout.SaveGroupList(groupsList, aobdata.lpu_groups, "aob_address", fulladr);
            DialogResult = DialogResult.OK;
            PelreVikMain.AddUserLogEntry("ZeusAOBForm: изменения подтверждены");
        }

        public void DenyAddressEdit()
        {
            layout.AddressNumericUpDown.Enabled = false;
        }
    }
}
