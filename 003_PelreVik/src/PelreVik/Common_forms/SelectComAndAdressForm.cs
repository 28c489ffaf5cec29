using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using ZBUSServer;
using SpReports;

namespace PelreVik.Common_forms
{
    /// <summary>
    /// Параметры подключения окна "Работа с устройствами" (ReadWriteForm.DoConnectPort):
    /// основное и резервное соединение (COM / TCP / UDP), файл конфигурации или адрес устройства,
    /// файл истории. Значения хранятся в connectParam.xml (SpReports.XMLFiles).
    /// </summary>
    public class SelectComAndAdressForm : Form
    {
        // выбор пользователя, читается в ReadWriteForm.DoConnectPort
        public bool isSelectFile = false;
        public string filename = null;
        public bool isSelectAddres = false;
        public ulong adres = 0;
        public bool isSelectFileSave = false;
        public string filenameForJurnal = "";
        public int port = 1;

        private ComboBox[] cbType = new ComboBox[2];
        private NumericUpDown[] nudCom = new NumericUpDown[2];
        private TextBox[] tbIP = new TextBox[2];
        private NumericUpDown[] nudPort = new NumericUpDown[2];
        private NumericUpDown[] nudLocal = new NumericUpDown[2];
        private GroupBox[] gbPort = new GroupBox[2];
        private CheckBox RezCheckBox;
        private RadioButton FileRadioButton;
        private RadioButton AdresRadioButton;
        private TextBox FileTextBox;
        private Button FileButton;
        private TextBox AdresTextBox;
        private CheckBox HistoryCheckBox;
        private TextBox HistoryTextBox;
        private Button OKBtn;
        private Button CancelBtn;

        public SelectComAndAdressForm()
        {
            InitializeComponent();
            XMLFiles.ReadSettingsFile(this);
            UpdateEnabled(null, EventArgs.Empty);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            for (int i = 0; i < 2; i++)
            {
                GroupBox gb = new GroupBox();
                gb.Text = (i == 0) ? "Основное подключение" : "Резервное подключение";
                gb.Location = new Point(12, 12 + i * 150);
                gb.Size = new Size(400, 118);
                cbType[i] = new ComboBox();
                cbType[i].DropDownStyle = ComboBoxStyle.DropDownList;
                cbType[i].Items.AddRange(new object[] { ConnectType.COM, ConnectType.TCP, ConnectType.UDP });
                cbType[i].SelectedIndex = 0;
                cbType[i].SelectedIndexChanged += new EventHandler(this.UpdateEnabled);
                nudCom[i] = new NumericUpDown();
                nudCom[i].Minimum = 1;
                nudCom[i].Maximum = 255;
                tbIP[i] = new TextBox();
                tbIP[i].Text = "127.0.0.1";
                nudPort[i] = new NumericUpDown();
                nudPort[i].Maximum = 65535;
                nudPort[i].Value = 6500;
                nudLocal[i] = new NumericUpDown();
                nudLocal[i].Maximum = 65535;
                nudLocal[i].Value = 7500;
                AddRow(gb, 0, "Тип подключения:", cbType[i]);
                AddRow(gb, 1, "COM порт:", nudCom[i]);
                AddRow(gb, 2, "IP адрес / порт:", tbIP[i]);
                nudPort[i].Location = new Point(290, 16 + 2 * 24);
                nudPort[i].Size = new Size(100, 20);
                gb.Controls.Add(nudPort[i]);
                AddRow(gb, 3, "Порт приёма (UDP):", nudLocal[i]);
                gbPort[i] = gb;
                this.Controls.Add(gb);
            }
            this.RezCheckBox = new CheckBox();
            this.RezCheckBox.AutoSize = true;
            this.RezCheckBox.Location = new Point(12, 134);
            this.RezCheckBox.Text = "Резервное подключение";
            this.RezCheckBox.CheckedChanged += new EventHandler(this.UpdateEnabled);
            this.FileRadioButton = new RadioButton();
            this.FileRadioButton.AutoSize = true;
            this.FileRadioButton.Checked = true;
            this.FileRadioButton.Location = new Point(12, 288);
            this.FileRadioButton.Text = "Файл конфигурации:";
            this.FileRadioButton.CheckedChanged += new EventHandler(this.UpdateEnabled);
            this.FileTextBox = new TextBox();
            this.FileTextBox.Location = new Point(160, 286);
            this.FileTextBox.Size = new Size(218, 20);
            this.FileButton = new Button();
            this.FileButton.Location = new Point(382, 285);
            this.FileButton.Size = new Size(30, 22);
            this.FileButton.Text = "...";
            this.FileButton.Click += new EventHandler(this.FileButton_Click);
            this.AdresRadioButton = new RadioButton();
            this.AdresRadioButton.AutoSize = true;
            this.AdresRadioButton.Location = new Point(12, 314);
            this.AdresRadioButton.Text = "Адрес устройства:";
            this.AdresTextBox = new TextBox();
            this.AdresTextBox.Location = new Point(160, 312);
            this.AdresTextBox.Size = new Size(100, 20);
            this.AdresTextBox.Text = "1";
            this.HistoryCheckBox = new CheckBox();
            this.HistoryCheckBox.AutoSize = true;
            this.HistoryCheckBox.Location = new Point(12, 342);
            this.HistoryCheckBox.Text = "Файл истории:";
            this.HistoryCheckBox.CheckedChanged += new EventHandler(this.UpdateEnabled);
            this.HistoryTextBox = new TextBox();
            this.HistoryTextBox.Location = new Point(160, 340);
            this.HistoryTextBox.Size = new Size(252, 20);
            this.HistoryTextBox.Text = "input.txt";
            this.OKBtn = new Button();
            this.OKBtn.Location = new Point(236, 374);
            this.OKBtn.Size = new Size(85, 25);
            this.OKBtn.Text = "ОК";
            this.OKBtn.Click += new EventHandler(this.OKBtn_Click);
            this.CancelBtn = new Button();
            this.CancelBtn.DialogResult = DialogResult.Cancel;
            this.CancelBtn.Location = new Point(327, 374);
            this.CancelBtn.Size = new Size(85, 25);
            this.CancelBtn.Text = "Отмена";
            this.Controls.AddRange(new Control[] { this.RezCheckBox, this.FileRadioButton, this.FileTextBox, this.FileButton,
                this.AdresRadioButton, this.AdresTextBox, this.HistoryCheckBox, this.HistoryTextBox, this.OKBtn, this.CancelBtn });
            this.AcceptButton = this.OKBtn;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new Size(424, 411);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectComAndAdressForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Подключение";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private static void AddRow(GroupBox gb, int row, string text, Control ctl)
        {
            Label lb = new Label();
            lb.AutoSize = true;
            lb.Location = new Point(8, 19 + row * 24);
            lb.Text = text;
            ctl.Location = new Point(140, 16 + row * 24);
            ctl.Size = new Size(row == 2 ? 144 : 120, 20);
            gb.Controls.Add(lb);
            gb.Controls.Add(ctl);
        }

        private void UpdateEnabled(object sender, EventArgs e)
        {
            for (int i = 0; i < 2; i++)
            {
                ConnectType ct = (ConnectType)cbType[i].SelectedItem;
                nudCom[i].Enabled = ct == ConnectType.COM;
                tbIP[i].Enabled = nudPort[i].Enabled = ct != ConnectType.COM;
                nudLocal[i].Enabled = ct == ConnectType.UDP;
            }
            gbPort[1].Enabled = RezCheckBox.Checked;
            FileTextBox.Enabled = FileButton.Enabled = FileRadioButton.Checked;
            AdresTextBox.Enabled = !FileRadioButton.Checked;
            HistoryTextBox.Enabled = HistoryCheckBox.Checked;
        }

        private void FileButton_Click(object sender, EventArgs e)
        {
            string name = MainForm.GetSourceFileNameFromUser();
            if (name != null)
            {
                FileTextBox.Text = name;
            }
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < 2; i++)
            {
                IPAddress ip;
                if ((i == 0 || RezCheckBox.Checked) && tbIP[i].Enabled && !IPAddress.TryParse(tbIP[i].Text, out ip))
                {
                    MessageBox.Show(this, "Неверный IP адрес", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            isSelectFile = FileRadioButton.Checked;
            isSelectAddres = !isSelectFile;
            filename = isSelectFile ? FileTextBox.Text : null;
            if (isSelectAddres)
            {
                adres = 0;
                try
                {
                    foreach (string part in AdresTextBox.Text.Split('.'))
                    {
                        adres = (adres << 8) + byte.Parse(part);
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show(this, "Неверный адрес устройства", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            isSelectFileSave = HistoryCheckBox.Checked;
            filenameForJurnal = HistoryTextBox.Text;
            port = (int)nudCom[0].Value;
            XMLFiles.UpdateSettingsFile(this);
            this.DialogResult = DialogResult.OK;
        }

        /// <summary> параметры соединения: true - основное, false - резервное </summary>
        public PortPropertie SetProperty(bool osn)
        {
            int i = osn ? 0 : 1;
            PortPropertie pp = new PortPropertie();
            pp.CType = (ConnectType)cbType[i].SelectedItem;
            if (pp.CType == ConnectType.COM)
            {
                pp.PortName = (int)nudCom[i].Value;
            }
            else
            {
                pp.IPName = tbIP[i].Text;
                pp.PortName = pp.PortSendName = (int)nudPort[i].Value;
                pp.PortLocalName = (int)nudLocal[i].Value;
            }
            return pp;
        }

        public bool IsSelectComRez() { return RezCheckBox.Checked; }

        // чтение и запись connectParam.xml (SpReports.XMLFiles)
        public void setRezExist(bool res) { RezCheckBox.Checked = res; }
        public bool isRezExist() { return RezCheckBox.Checked; }
        public void setCheckHistory(bool chek) { HistoryCheckBox.Checked = chek; }
        public bool isCheckHistory() { return HistoryCheckBox.Checked; }
        public void SetFileName(string name) { FileTextBox.Text = name; }
        public string GetFileName() { return FileTextBox.Text; }
        public void SetHistoryFileName(string name) { HistoryTextBox.Text = name; }
        public string GetHistoryFileName() { return HistoryTextBox.Text; }

        public void SetCType(bool osn, ConnectType ct)
        {
            int idx = cbType[osn ? 0 : 1].Items.IndexOf(ct);
            cbType[osn ? 0 : 1].SelectedIndex = idx < 0 ? 0 : idx;
        }
        public string GetCType(bool osn) { return cbType[osn ? 0 : 1].SelectedItem.ToString(); }

        /// <summary> kind: 1 - COM порт, 2 - порт устройства (TCP/UDP), 3 - порт приёма (UDP) </summary>
        public void SetNumPOrt(bool osn, int kind, uint value)
        {
            NumericUpDown nud = kind == 1 ? nudCom[osn ? 0 : 1] : (kind == 2 ? nudPort[osn ? 0 : 1] : nudLocal[osn ? 0 : 1]);
            nud.Value = Math.Max(nud.Minimum, Math.Min(nud.Maximum, value));
        }
        public string GetNumPOrt(bool osn, int kind)
        {
            NumericUpDown nud = kind == 1 ? nudCom[osn ? 0 : 1] : (kind == 2 ? nudPort[osn ? 0 : 1] : nudLocal[osn ? 0 : 1]);
            return ((uint)nud.Value).ToString();
        }

        public void SetIPAdr(bool osn, uint adrIP)
        {
            tbIP[osn ? 0 : 1].Text = string.Format("{0}.{1}.{2}.{3}", adrIP >> 24, (adrIP >> 16) & 0xFF, (adrIP >> 8) & 0xFF, adrIP & 0xFF);
        }
        public string GetIPAdr(bool osn)
        {
            IPAddress ip;
            if (!IPAddress.TryParse(tbIP[osn ? 0 : 1].Text, out ip))
            {
                return "0";
            }
            byte[] b = ip.GetAddressBytes();
            return (((uint)b[0] << 24) | ((uint)b[1] << 16) | ((uint)b[2] << 8) | b[3]).ToString();
        }
    }
}
