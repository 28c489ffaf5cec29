using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelreVik
{
    /// <summary>
    /// Адрес устройства верхнего уровня без файла конфигурации (ReadWriteForm, "один адрес"):
    /// mode 1 - адрес контроллера (1..255).
    /// </summary>
    public class AddHomeAdress : Form
    {
        private Label AdresLabel;
        private NumericUpDown AdresNumericUpDown;
        private Button OKBtn;
        private Button CancelBtn;

        public ulong adr = 0;

        public AddHomeAdress(int mode)
        {
            InitializeComponent();
            if (mode == 1)
            {
                AdresLabel.Text = "Адрес контроллера:";
            }
        }

        private void InitializeComponent()
        {
            this.AdresLabel = new Label();
            this.AdresNumericUpDown = new NumericUpDown();
            this.OKBtn = new Button();
            this.CancelBtn = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.AdresNumericUpDown)).BeginInit();
            this.SuspendLayout();
            this.AdresLabel.AutoSize = true;
            this.AdresLabel.Location = new Point(12, 14);
            this.AdresLabel.Name = "AdresLabel";
            this.AdresLabel.Text = "Адрес:";
            this.AdresNumericUpDown.Location = new Point(140, 12);
            this.AdresNumericUpDown.Maximum = 255;
            this.AdresNumericUpDown.Minimum = 1;
            this.AdresNumericUpDown.Name = "AdresNumericUpDown";
            this.AdresNumericUpDown.Size = new Size(70, 20);
            this.AdresNumericUpDown.TabIndex = 0;
            this.AdresNumericUpDown.Value = 1;
            this.OKBtn.Location = new Point(44, 45);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new Size(80, 25);
            this.OKBtn.TabIndex = 1;
            this.OKBtn.Text = "ОК";
            this.OKBtn.Click += new EventHandler(this.OKBtn_Click);
            this.CancelBtn.DialogResult = DialogResult.Cancel;
            this.CancelBtn.Location = new Point(130, 45);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new Size(80, 25);
            this.CancelBtn.TabIndex = 2;
            this.CancelBtn.Text = "Отмена";
            this.AcceptButton = this.OKBtn;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new Size(224, 82);
            this.Controls.Add(this.AdresLabel);
            this.Controls.Add(this.AdresNumericUpDown);
            this.Controls.Add(this.OKBtn);
            this.Controls.Add(this.CancelBtn);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddHomeAdress";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Устройство верхнего уровня";
            ((System.ComponentModel.ISupportInitialize)(this.AdresNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            adr = (ulong)AdresNumericUpDown.Value;
            this.DialogResult = DialogResult.OK;
        }
    }
}
