using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelreVik
{
    /// <summary>
    /// Диалог создания/изменения группы контроллера "Зевс-КЛО": номер группы в диапазоне КЛО и её текст.
    /// </summary>
    public class AddGroupForm : Form
    {
        private readonly NumericUpDown NumberNumericUpDown = new NumericUpDown();
        private readonly TextBox TextTextBox = new TextBox();

        public AddGroupForm()
        {
            Text = "Группа";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(330, 110);

            Label numLabel = new Label();
            numLabel.Text = "Номер группы:";
            numLabel.AutoSize = true;
            numLabel.Location = new Point(10, 12);
            NumberNumericUpDown.Location = new Point(120, 10);
            NumberNumericUpDown.Width = 80;
            Label textLabel = new Label();
            textLabel.Text = "Текст:";
            textLabel.AutoSize = true;
            textLabel.Location = new Point(10, 42);
            TextTextBox.Location = new Point(120, 40);
            TextTextBox.Width = 200;
            TextTextBox.MaxLength = 20;
            Button ok = new Button();
            ok.Text = "ОК";
            ok.DialogResult = DialogResult.OK;
            ok.Location = new Point(160, 75);
            Button cancel = new Button();
            cancel.Text = "Отмена";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.Location = new Point(245, 75);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { numLabel, NumberNumericUpDown, textLabel, TextTextBox, ok, cancel });
        }

        public ushort GroupMin
        {
            get { return (ushort)NumberNumericUpDown.Minimum; }
            set { NumberNumericUpDown.Minimum = value; }
        }

        public ushort GroupMax
        {
            get { return (ushort)NumberNumericUpDown.Maximum; }
            set { NumberNumericUpDown.Maximum = value; }
        }

        public ushort SelectedGroup
        {
            get { return (ushort)NumberNumericUpDown.Value; }
            set { NumberNumericUpDown.Value = Math.Max(NumberNumericUpDown.Minimum, Math.Min(NumberNumericUpDown.Maximum, value)); }
        }

        public string GroupText
        {
            get { return TextTextBox.Text; }
            set { TextTextBox.Text = value; }
        }

        public void DenyGroupNumberEdit()
        {
            NumberNumericUpDown.Enabled = false;
        }
    }
}
