using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ZBUS;

namespace PelreVik
{
    /// <summary>
    /// Редактор адресного релейного блока АРБ контроллера "Зевс-КЛО" (ZEUS_RELAY_BOARD_4/8):
    /// модификация (строка zeus_arb) и реле zeus_relays (4 или 8). Привязка реле к шлейфам (arb_loops) делается в окне КЛО.
    /// </summary>
    public class ZeusARBForm : Form
    {
        private CfgDataSet arbdata;
        private ulong fulladr;
        private bool isindependent;
        private DataRow drow;
        private readonly DeviceEditLayout layout;
        private readonly ComboBox ModificationComboBox = new ComboBox();

        public CfgDataSet DeviceData
        {
            get { return arbdata; }
        }

        public ulong DeviceAddress
        {
            set { layout.AddressNumericUpDown.Value = value & 0xFF; }
        }

        public ZeusARBForm(ulong fadr, bool independent)
        {
            fulladr = fadr;
            isindependent = independent;
            arbdata = new CfgDataSet();
            layout = new DeviceEditLayout(this, "АРБ " + ZBUSBase.GetAddressString(fadr), independent);
            layout.AddressNumericUpDown.Value = fadr & 0xFF;
            layout.OKBtn.Click += new EventHandler(OKBtn_Click);

            FlowLayoutPanel tools = new FlowLayoutPanel();
            tools.Dock = DockStyle.Top;
            tools.Height = 32;
            Label label = new Label();
            label.Text = "Модификация:";
            label.AutoSize = true;
            ModificationComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            ModificationComboBox.Width = 200;
            ModificationComboBox.Items.Add(ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_RELAY_BOARD_4));
            ModificationComboBox.Items.Add(ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_RELAY_BOARD_8));
            tools.Controls.AddRange(new Control[] { label, ModificationComboBox });
            Controls.Add(tools);

            this.Shown += new EventHandler(ZeusARBForm_Shown);
            PelreVikMain.AddUserLogEntry("ZeusARBForm: создание");
        }

        private void ZeusARBForm_Shown(object sender, EventArgs e)
        {
            drow = layout.ShowDevice(arbdata, fulladr, ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_RELAY_BOARD_8), "ZEUS_KLO_MASTER", false);
            CfgDataSet.zeus_arbRow arow = arbdata.zeus_arb.FindByaddress(fulladr);
            if (arow == null)
            {
                arow = (CfgDataSet.zeus_arbRow)DeviceEditLayout.AddRow(arbdata.zeus_arb, "address", fulladr, "modification", drow["type"]);
            }
            ModificationComboBox.SelectedItem = arow.modification;
            if (ModificationComboBox.SelectedIndex < 0)
                ModificationComboBox.SelectedIndex = 1;
            SetRelays();
            DataGridView relays = layout.AddRows("Реле", arbdata.zeus_relays, "address = " + fulladr.ToString(), "address");
            List<string> algs = new List<string>();
            foreach (ZEUS_RELAY_ALGORITHMS a in Enum.GetValues(typeof(ZEUS_RELAY_ALGORITHMS)))
            {
                algs.Add(ZBUSBase.GetAlgorithmStringByCode(a));
            }
            DeviceEditLayout.ComboColumn(relays, "algorithm", algs, null, null);
            DeviceEditLayout.AfterColumns(relays, delegate
            {
                if (relays.Columns.Contains("number"))
                    relays.Columns["number"].ReadOnly = true;
            });
            ModificationComboBox.SelectedIndexChanged += delegate { SetRelays(); };
            PelreVikMain.AddUserLogEntry("ZeusARBForm: показ, адрес " + fulladr.ToString());
        }

        /// <summary>
        /// Число реле по модификации: недостающие заводятся, лишние удаляются вместе с привязками к шлейфам
        /// </summary>
        private void SetRelays()
        {
            int count = ModificationComboBox.SelectedIndex == 0 ? 4 : 8;
            string noUse = ZBUSBase.GetAlgorithmStringByCode(ZEUS_RELAY_ALGORITHMS.NO_USE);
            for (int i = 1; i <= 8; i++)
            {
                string sel = "address = " + fulladr.ToString() + " AND number = " + i.ToString();
                DataRow row = DeviceEditLayout.FindRow(arbdata.zeus_relays, sel);
                if (i <= count && row == null)
                {
                    DeviceEditLayout.AddRow(arbdata.zeus_relays, "address", fulladr, "number", i, "algorithm", noUse,
                        "delay", 0, "duration", 0, "manual_control", false);
                }
                else if (i > count && row != null)
                {
                    foreach (DataRow lrow in arbdata.arb_loops.Select("arb_address = " + fulladr.ToString() + " AND relay_number = " + i.ToString()))
                    {
                        lrow.Delete();
                    }
                    row.Delete();
                }
            }
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            layout.Save(drow);
            CfgDataSet.zeus_arbRow arow = arbdata.zeus_arb.FindByaddress(fulladr);
            arow.modification = (string)ModificationComboBox.SelectedItem;
            drow["type"] = arow.modification;
            DialogResult = DialogResult.OK;
            PelreVikMain.AddUserLogEntry("ZeusARBForm: изменения подтверждены");
        }

        public void DenyAddressEdit()
        {
            layout.AddressNumericUpDown.Enabled = false;
        }
    }
}
