using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelreVik.Common_forms
{
    /// <summary>
    /// Диалог задания адреса события в таблице состояния устройства ModBus: номер регистра и смещение (бит 0..15)
    /// в нём; адрес = регистр * 16 + смещение.
    /// </summary>
    public class ChangeAdressOffset : Form
    {
        /// <summary>
        /// Номер регистра
        /// </summary>
        public int reg;
        /// <summary>
        /// Смещение в регистре
        /// </summary>
        public int offset;

        private readonly NumericUpDown RegNumericUpDown = new NumericUpDown();
        private readonly NumericUpDown OffsetNumericUpDown = new NumericUpDown();

        /// <param name="reg">Регистр</param>
        /// <param name="offset">Смещение</param>
        /// <param name="number">Номер события в таблице (-1 - для нескольких событий)</param>
        public ChangeAdressOffset(int reg, int offset, int number)
        {
            this.reg = reg;
            this.offset = offset;
            Text = number >= 0 ? "Адрес события " + number.ToString() : "Адрес событий";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(260, 110);

            Label regLabel = new Label();
            regLabel.Text = "Регистр:";
            regLabel.AutoSize = true;
            regLabel.Location = new Point(10, 12);
            RegNumericUpDown.Location = new Point(110, 10);
            RegNumericUpDown.Maximum = 4095;
            RegNumericUpDown.Value = Math.Max(0, Math.Min(4095, reg));
            Label offLabel = new Label();
            offLabel.Text = "Смещение:";
            offLabel.AutoSize = true;
            offLabel.Location = new Point(10, 42);
            OffsetNumericUpDown.Location = new Point(110, 40);
            OffsetNumericUpDown.Maximum = 15;
            OffsetNumericUpDown.Value = Math.Max(0, Math.Min(15, offset));
            Button ok = new Button();
            ok.Text = "ОК";
            ok.Location = new Point(90, 75);
            ok.Click += new EventHandler(OKBtn_Click);
            Button cancel = new Button();
            cancel.Text = "Отмена";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.Location = new Point(175, 75);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { regLabel, RegNumericUpDown, offLabel, OffsetNumericUpDown, ok, cancel });
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            reg = (int)RegNumericUpDown.Value;
            offset = (int)OffsetNumericUpDown.Value;
            DialogResult = DialogResult.OK;
        }
    }
}
