using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ZBUS;

namespace PelreVik
{
    /// <summary>
    /// Редактор коммутатора сети прибора (таблица ph_Commutator) и его SNMP-параметров:
    /// объекты OID (ph_CommutatorID, модель OneIDSNMP) и события по ним (ph_CommutatorEvent, модель OneEventSNMP).
    /// </summary>
    public class CommutatorForm : PHEForm
    {
        /// <summary>
        /// Количество событий одного OID
        /// </summary>
        private const int EVENTS_PER_ID = 5;

        private CfgDataSet commdata;
        private ulong fulladr;
        private byte commadr;
        private string filename = "";
        private List<OneIDSNMP> ids;
        private List<OneEventSNMP> events;
        private DataGridView idgrid;
        private DataGridView eventgrid;
        private readonly DeviceEditLayout layout;
        private readonly TextBox CommunityTextBox = new TextBox();

        public CfgDataSet DeviceData
        {
            get { return commdata; }
        }

        public string TargetFile
        {
            get { return filename; }
            set
            {
                filename = value;
                this.Text = "Коммутатор " + commadr.ToString() + ": " + value;
            }
        }

        public CommutatorForm(CfgDataSet.ph_CommutatorRow row)
        {
            fulladr = row.address;
            commadr = row.commutator_address;
            commdata = new CfgDataSet();
            layout = new DeviceEditLayout(this, "Коммутатор " + commadr.ToString(), false);
            layout.AddressNumericUpDown.Value = commadr;
            layout.DescriptionTextBox.Enabled = false;
            layout.OKBtn.Click += new EventHandler(OKBtn_Click);

            FlowLayoutPanel tools = new FlowLayoutPanel();
            tools.Dock = DockStyle.Top;
            tools.Height = 32;
            Button add = new Button();
            add.Text = "Добавить OID";
            add.AutoSize = true;
            add.Click += new EventHandler(AddIDButton_Click);
            Button del = new Button();
            del.Text = "Удалить OID";
            del.AutoSize = true;
            del.Click += new EventHandler(DeleteIDButton_Click);
            Label community = new Label();
            community.Text = "Community:";
            community.AutoSize = true;
            CommunityTextBox.MaxLength = 10;
            CommunityTextBox.TextChanged += delegate { SetChanges(); };
            tools.Controls.AddRange(new Control[] { add, del, community, CommunityTextBox });
            Controls.Add(tools);

            this.Shown += new EventHandler(CommutatorForm_Shown);
            PelreVikMain.AddUserLogEntry("CommutatorForm: создание формы " + commadr.ToString());
        }

        private string Select
        {
            get { return "address = " + fulladr.ToString() + " AND commutator_address = " + commadr.ToString(); }
        }

        private void CommutatorForm_Shown(object sender, EventArgs e)
        {
            layout.AddRows("Коммутатор", commdata.ph_Commutator, Select, "address", "commutator_address", "IPValur");
            CfgDataSet.ph_CommutatorRow crow = (CfgDataSet.ph_CommutatorRow)DeviceEditLayout.FindRow(commdata.ph_Commutator, Select);
            if (crow != null && !crow.IsNull("Community"))
            {
                CommunityTextBox.Text = StaticFunction.SetTextString(crow.Community);
            }
            idgrid = layout.AddGrid("OID", null, "Ind", "Exist", "HaveLoadErrors");
            eventgrid = layout.AddGrid("События", null, "Ind", "Exist", "HaveLoadErrors");
            UpdateSNMP();
            layout.Changed += delegate { SetChanges(); };
        }

        /// <summary>
        /// Заполнение таблиц моделей OID и событий из строк набора данных
        /// </summary>
        private void UpdateSNMP()
        {
            ids = new List<OneIDSNMP>();
            events = new List<OneEventSNMP>();
            byte i = 0;
            foreach (CfgDataSet.ph_CommutatorIDRow idrow in commdata.ph_CommutatorID.Select(Select, "numberID ASC"))
            {
                OneIDSNMP one = new OneIDSNMP(true, i++, idrow);
                byte j = 0;
                foreach (CfgDataSet.ph_CommutatorEventRow erow in commdata.ph_CommutatorEvent.Select(Select + " AND numberID = " + idrow.numberID.ToString(), "numberEvent ASC"))
                {
                    OneEventSNMP ev = new OneEventSNMP(true, j++, erow);
                    one.AddInLst(ev);
                    events.Add(ev);
                }
                ids.Add(one);
            }
            idgrid.DataSource = ids;
            eventgrid.DataSource = events;
        }

        private void AddIDButton_Click(object sender, EventArgs e)
        {
            layout.EndEdit();
            byte num = 1;
            foreach (CfgDataSet.ph_CommutatorIDRow idrow in commdata.ph_CommutatorID.Select(Select))
            {
                if (idrow.numberID >= num)
                    num = (byte)(idrow.numberID + 1);
            }
            DeviceEditLayout.AddRow(commdata.ph_CommutatorID, "address", fulladr, "commutator_address", commadr,
                "numberID", num, "IdParam", (byte)0, "ObjectID", new byte[32]);
            for (int i = 1; i <= EVENTS_PER_ID; i++)
            {
                DeviceEditLayout.AddRow(commdata.ph_CommutatorEvent, "address", fulladr, "commutator_address", commadr,
                    "numberID", num, "numberEvent", (byte)i, "Event", (byte)0, "SNMPEvent", new byte[4]);
            }
            UpdateSNMP();
            SetChanges();
        }

        private void DeleteIDButton_Click(object sender, EventArgs e)
        {
            if (idgrid.CurrentRow == null)
                return;
            layout.EndEdit();
            byte num = ((OneIDSNMP)idgrid.CurrentRow.DataBoundItem).NumberID;
            string sel = Select + " AND numberID = " + num.ToString();
            foreach (DataRow r in commdata.ph_CommutatorEvent.Select(sel)) r.Delete();
            foreach (DataRow r in commdata.ph_CommutatorID.Select(sel)) r.Delete();
            UpdateSNMP();
            SetChanges();
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            layout.EndEdit();
            foreach (OneIDSNMP one in ids)
            {
                one.Save();
            }
            CfgDataSet.ph_CommutatorRow crow = (CfgDataSet.ph_CommutatorRow)DeviceEditLayout.FindRow(commdata.ph_Commutator, Select);
            if (crow != null)
            {
                //строка community хранится в 10 байтах
                byte[] community = new byte[10];
                byte[] text = StaticFunction.GetTextString(CommunityTextBox.Text);
                if (text != null)
                    Array.Copy(text, community, Math.Min(text.Length, community.Length));
                crow.Community = community;
                if (!crow.IsNull("IPAdres"))
                    crow.IPValur = MainForm.GetUintIP(crow.IPAdres);
            }
            DialogResult = DialogResult.OK;
        }

        public void DenyAddressEdit()
        {
            layout.AddressNumericUpDown.Enabled = false;
        }

        public void SetChanges()
        {
            Text = Text.TrimEnd("*".ToCharArray()) + "*";
        }
    }
}
