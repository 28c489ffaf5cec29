using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZBUS;

namespace PelreVik
{
    /// <summary>
    /// Диалог создания/изменения зоны контроллера "Зевс-КЛО": номер в диапазоне КЛО, тип, признаки
    /// совмещённой и общей (только для охранной) зоны, текст.
    /// </summary>
    public class AddZoneForm : Form
    {
        private readonly NumericUpDown NumberNumericUpDown = new NumericUpDown();
        private readonly ComboBox TypeComboBox = new ComboBox();
        private readonly CheckBox JointCheckBox = new CheckBox();
        private readonly CheckBox CommonCheckBox = new CheckBox();
        private readonly TextBox TextTextBox = new TextBox();

        public AddZoneForm()
        {
            Text = "Зона";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 200);

            Label numLabel = new Label();
            numLabel.Text = "Номер зоны:";
            numLabel.AutoSize = true;
            numLabel.Location = new Point(10, 12);
            NumberNumericUpDown.Location = new Point(120, 10);
            NumberNumericUpDown.Width = 80;
            Label typeLabel = new Label();
            typeLabel.Text = "Тип зоны:";
            typeLabel.AutoSize = true;
            typeLabel.Location = new Point(10, 42);
            List<KeyValuePair<ZEUS_ZONE_TYPE, string>> types = new List<KeyValuePair<ZEUS_ZONE_TYPE, string>>();
            foreach (ZEUS_ZONE_TYPE t in Enum.GetValues(typeof(ZEUS_ZONE_TYPE)))
            {
                types.Add(new KeyValuePair<ZEUS_ZONE_TYPE, string>(t, ZBUSBase.GetZeusZoneTypeStringByCode(t)));
            }
            TypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            TypeComboBox.Location = new Point(120, 40);
            TypeComboBox.Width = 230;
            TypeComboBox.SelectedIndexChanged += delegate
            {
                CommonCheckBox.Enabled = SelectedType == ZEUS_ZONE_TYPE.ZEUSZONE_GUARD;
                if (!CommonCheckBox.Enabled)
                    CommonCheckBox.Checked = false;
            };
            JointCheckBox.Text = "Совмещённая";
            JointCheckBox.AutoSize = true;
            JointCheckBox.Location = new Point(120, 70);
            CommonCheckBox.Text = "Общая";
            CommonCheckBox.AutoSize = true;
            CommonCheckBox.Location = new Point(240, 70);
            Label textLabel = new Label();
            textLabel.Text = "Текст:";
            textLabel.AutoSize = true;
            textLabel.Location = new Point(10, 102);
            TextTextBox.Location = new Point(120, 100);
            TextTextBox.Width = 230;
            TextTextBox.MaxLength = 20;
            Button ok = new Button();
            ok.Text = "ОК";
            ok.DialogResult = DialogResult.OK;
            ok.Location = new Point(190, 160);
            Button cancel = new Button();
            cancel.Text = "Отмена";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.Location = new Point(275, 160);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { numLabel, NumberNumericUpDown, typeLabel, TypeComboBox, JointCheckBox, CommonCheckBox,
                textLabel, TextTextBox, ok, cancel });
            TypeComboBox.ValueMember = "Key";
            TypeComboBox.DisplayMember = "Value";
            TypeComboBox.DataSource = types;
        }

        public ushort ZoneMin
        {
            get { return (ushort)NumberNumericUpDown.Minimum; }
            set { NumberNumericUpDown.Minimum = value; }
        }

        public ushort ZoneMax
        {
            get { return (ushort)NumberNumericUpDown.Maximum; }
            set { NumberNumericUpDown.Maximum = value; }
        }

        public ushort SelectedZone
        {
            get { return (ushort)NumberNumericUpDown.Value; }
            set { NumberNumericUpDown.Value = Math.Max(NumberNumericUpDown.Minimum, Math.Min(NumberNumericUpDown.Maximum, value)); }
        }

        public ZEUS_ZONE_TYPE SelectedType
        {
            get { return TypeComboBox.SelectedValue is ZEUS_ZONE_TYPE ? (ZEUS_ZONE_TYPE)TypeComboBox.SelectedValue : default(ZEUS_ZONE_TYPE); }
            set { TypeComboBox.SelectedValue = value; }
        }

        public bool IsJointZone
        {
            get { return JointCheckBox.Checked; }
            set { JointCheckBox.Checked = value; }
        }

        public bool IsCommonZone
        {
            get { return CommonCheckBox.Checked; }
            set { CommonCheckBox.Checked = value; }
        }

        public string ZoneText
        {
            get { return TextTextBox.Text; }
            set { TextTextBox.Text = value; }
        }

        public void DenyZoneNumberEdit()
        {
            NumberNumericUpDown.Enabled = false;
        }

        public void DenyZoneTypeEdit()
        {
            TypeComboBox.Enabled = false;
        }
    }
}
