using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelreVik.Common_forms
{
    /// <summary>
    /// Смена адреса (номера) устройства в линии: NewAdres в пределах min..max.
    /// </summary>
    public class NewNumerForm : Form
    {
        private Label TypeLabel;
        private Label AdresLabel;
        private NumericUpDown AdresNumericUpDown;
        private Button OKBtn;
        private Button CancelBtn;

        public int NewAdres;

        public NewNumerForm(int adr, string type, int min, int max)
        {
            InitializeComponent();
            NewAdres = adr;
            TypeLabel.Text = "Устройство: " + type + ", адрес " + adr.ToString();
            AdresNumericUpDown.Minimum = min;
            AdresNumericUpDown.Maximum = Math.Max(min, max);
            AdresNumericUpDown.Value = Math.Max(min, Math.Min(AdresNumericUpDown.Maximum, adr));
        }

        private void InitializeComponent()
        {
            this.TypeLabel = new Label();
            this.AdresLabel = new Label();
            this.AdresNumericUpDown = new NumericUpDown();
            this.OKBtn = new Button();
            this.CancelBtn = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.AdresNumericUpDown)).BeginInit();
            this.SuspendLayout();
            this.TypeLabel.AutoSize = true;
            this.TypeLabel.Location = new Point(12, 12);
            this.TypeLabel.Name = "TypeLabel";
            this.AdresLabel.AutoSize = true;
            this.AdresLabel.Location = new Point(12, 42);
            this.AdresLabel.Name = "AdresLabel";
            this.AdresLabel.Text = "Новый адрес:";
            this.AdresNumericUpDown.Location = new Point(110, 40);
            this.AdresNumericUpDown.Name = "AdresNumericUpDown";
            this.AdresNumericUpDown.Size = new Size(70, 20);
            this.AdresNumericUpDown.TabIndex = 0;
            this.OKBtn.Location = new Point(106, 74);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new Size(80, 25);
            this.OKBtn.TabIndex = 1;
            this.OKBtn.Text = "ОК";
            this.OKBtn.Click += new EventHandler(this.OKBtn_Click);
            this.CancelBtn.DialogResult = DialogResult.Cancel;
            this.CancelBtn.Location = new Point(192, 74);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new Size(80, 25);
            this.CancelBtn.TabIndex = 2;
            this.CancelBtn.Text = "Отмена";
            this.AcceptButton = this.OKBtn;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new Size(284, 111);
            this.Controls.Add(this.TypeLabel);
            this.Controls.Add(this.AdresLabel);
            this.Controls.Add(this.AdresNumericUpDown);
            this.Controls.Add(this.OKBtn);
            this.Controls.Add(this.CancelBtn);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewNumerForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Изменение адреса";
            ((System.ComponentModel.ISupportInitialize)(this.AdresNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            NewAdres = (int)AdresNumericUpDown.Value;
            this.DialogResult = DialogResult.OK;
        }
    }
}
