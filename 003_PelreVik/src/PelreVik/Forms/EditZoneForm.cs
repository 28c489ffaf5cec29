using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelreVik
{
    /// <summary>
    /// Создание и редактирование зоны сети ПХ (PHNetForm): номер зоны и её описание.
    /// </summary>
    public class EditZoneForm : Form
    {
        private Label NumberLabel;
        private NumericUpDown NumberNumericUpDown;
        private Label TextLabel;
        private TextBox ZoneTextBox;
        private Button OKBtn;
        private Button CancelBtn;

        public EditZoneForm()
        {
            InitializeComponent();
        }

        /// <summary> номер зоны </summary>
        public ushort SelectedZone
        {
            get { return (ushort)NumberNumericUpDown.Value; }
            set { NumberNumericUpDown.Value = Math.Max(NumberNumericUpDown.Minimum, Math.Min(NumberNumericUpDown.Maximum, value)); }
        }

        /// <summary> описание зоны </summary>
        public string ZoneText
        {
            get { return ZoneTextBox.Text; }
            set { ZoneTextBox.Text = value; }
        }

        /// <summary> номер существующей зоны не меняется </summary>
        public void DenyZoneNumberEdit()
        {
            NumberNumericUpDown.Enabled = false;
        }

        private void InitializeComponent()
        {
            this.NumberLabel = new Label();
            this.NumberNumericUpDown = new NumericUpDown();
            this.TextLabel = new Label();
            this.ZoneTextBox = new TextBox();
            this.OKBtn = new Button();
            this.CancelBtn = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.NumberNumericUpDown)).BeginInit();
            this.SuspendLayout();
            this.NumberLabel.AutoSize = true;
            this.NumberLabel.Location = new Point(12, 14);
            this.NumberLabel.Name = "NumberLabel";
            this.NumberLabel.Text = "Номер зоны:";
            this.NumberNumericUpDown.Location = new Point(100, 12);
            this.NumberNumericUpDown.Maximum = ushort.MaxValue;
            this.NumberNumericUpDown.Minimum = 1;
            this.NumberNumericUpDown.Name = "NumberNumericUpDown";
            this.NumberNumericUpDown.Size = new Size(80, 20);
            this.NumberNumericUpDown.TabIndex = 0;
            this.TextLabel.AutoSize = true;
            this.TextLabel.Location = new Point(12, 42);
            this.TextLabel.Name = "TextLabel";
            this.TextLabel.Text = "Описание:";
            this.ZoneTextBox.Location = new Point(100, 39);
            this.ZoneTextBox.MaxLength = 40;
            this.ZoneTextBox.Name = "ZoneTextBox";
            this.ZoneTextBox.Size = new Size(232, 20);
            this.ZoneTextBox.TabIndex = 1;
            this.OKBtn.DialogResult = DialogResult.OK;
            this.OKBtn.Location = new Point(166, 72);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new Size(80, 25);
            this.OKBtn.TabIndex = 2;
            this.OKBtn.Text = "ОК";
            this.CancelBtn.DialogResult = DialogResult.Cancel;
            this.CancelBtn.Location = new Point(252, 72);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new Size(80, 25);
            this.CancelBtn.TabIndex = 3;
            this.CancelBtn.Text = "Отмена";
            this.AcceptButton = this.OKBtn;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new Size(344, 109);
            this.Controls.Add(this.NumberLabel);
            this.Controls.Add(this.NumberNumericUpDown);
            this.Controls.Add(this.TextLabel);
            this.Controls.Add(this.ZoneTextBox);
            this.Controls.Add(this.OKBtn);
            this.Controls.Add(this.CancelBtn);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditZoneForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Зона";
            ((System.ComponentModel.ISupportInitialize)(this.NumberNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
