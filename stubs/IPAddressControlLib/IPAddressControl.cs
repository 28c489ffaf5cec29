// Stand-in for IPAddressControlLib.IPAddressControl (a locally changed IPv4 edit control that no registry serves):
// four number fields 0..255 between dots. It parses, keeps and returns the address; an empty field reads as "",
// so a blank control's text is "...". A field left empty takes the byte of the default value, if one is set.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IPAddressControlLib
{
    /// <summary>
    /// Поле ввода IPv4-адреса из четырех чисел.
    /// </summary>
    public class IPAddressControl : UserControl
    {
        private readonly TextBox[] fields = new TextBox[4];
        private byte[] defaultValue;
        private bool allowInternalTab;
        private bool autoHeight;
        private bool readOnly;

        public IPAddressControl()
        {
            for (int i = 0; i < 4; i++)
            {
                TextBox box = new TextBox();
                box.BorderStyle = BorderStyle.None;
                box.MaxLength = 3;
                box.TextAlign = HorizontalAlignment.Center;
                box.TabStop = i == 0;
                box.Tag = i;
                box.KeyPress += Field_KeyPress;
                box.TextChanged += Field_TextChanged;
                fields[i] = box;
                Controls.Add(box);
            }
            BackColor = SystemColors.Window;
        }

        /// <summary>Tab переходит между полями, а не к следующему элементу формы.</summary>
        public bool AllowInternalTab
        {
            get { return allowInternalTab; }
            set
            {
                allowInternalTab = value;
                for (int i = 1; i < 4; i++)
                    fields[i].TabStop = value;
            }
        }

        /// <summary>Высота подбирается по шрифту.</summary>
        public bool AutoHeight
        {
            get { return autoHeight; }
            set { autoHeight = value; if (value) Height = 0; }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                readOnly = value;
                foreach (TextBox box in fields)
                {
                    box.ReadOnly = value;
                    box.BackColor = BackColor;
                }
            }
        }

        /// <summary>Адрес строкой "a.b.c.d"; пустые поля дают пустые части.</summary>
        public override string Text
        {
            get { return fields[3] == null ? base.Text : IPGetString(); }
            set { if (fields[3] == null) base.Text = value; else IPSetString(value); }
        }

        public string IPGetString()
        {
            return fields[0].Text + "." + fields[1].Text + "." + fields[2].Text + "." + fields[3].Text;
        }

        /// <summary>Разобрать строку "a.b.c.d"; нечисловая или отсутствующая часть оставляет поле пустым, число больше 255 дает 255.</summary>
        public void IPSetString(string address)
        {
            string[] parts = (address ?? "").Split('.');
            for (int i = 0; i < 4; i++)
            {
                int value;
                fields[i].Text = i < parts.Length && int.TryParse(parts[i].Trim(), out value) && value >= 0
                    ? Math.Min(value, 255).ToString() : "";
            }
        }

        public void IPSetString(byte b0, byte b1, byte b2, byte b3)
        {
            SetValue(b0, b1, b2, b3);
        }

        public void SetValue(byte b0, byte b1, byte b2, byte b3)
        {
            fields[0].Text = b0.ToString();
            fields[1].Text = b1.ToString();
            fields[2].Text = b2.ToString();
            fields[3].Text = b3.ToString();
        }

        /// <summary>Значение, которое получает поле, оставленное пустым при уходе из элемента.</summary>
        public void SetDefaultValue(byte b0, byte b1, byte b2, byte b3)
        {
            defaultValue = new byte[] { b0, b1, b2, b3 };
        }

        /// <summary>Четыре байта адреса; пустое поле дает 0.</summary>
        public byte[] GetAddressBytes()
        {
            byte[] bytes = new byte[4];
            for (int i = 0; i < 4; i++)
                byte.TryParse(fields[i].Text, out bytes[i]);
            return bytes;
        }

        /// <summary>Перевести ввод в поле с номером field (0..3).</summary>
        public void SetFieldFocus(int field)
        {
            if (field < 0 || field > 3)
                return;
            fields[field].Focus();
            fields[field].SelectAll();
        }

        private void Field_KeyPress(object sender, KeyPressEventArgs e)
        {
            TextBox box = (TextBox)sender;
            int index = (int)box.Tag;
            if (e.KeyChar == '.' || e.KeyChar == ' ')
            {
                e.Handled = true;
                if (box.Text.Length > 0 && index < 3)
                    SetFieldFocus(index + 1);
            }
            else if (e.KeyChar == '\b')
            {
                if (box.SelectionStart == 0 && box.SelectionLength == 0 && index > 0)
                {
                    e.Handled = true;
                    SetFieldFocus(index - 1);
                }
            }
            else if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        private void Field_TextChanged(object sender, EventArgs e)
        {
            TextBox box = (TextBox)sender;
            int value = 0;
            if (box.Text.Length > 0 && (!int.TryParse(box.Text, out value) || value < 0))
            {
                box.Text = "";
                return;
            }
            if (value > 255)
            {
                box.Text = "255";
                box.SelectionStart = 3;
                return;
            }
            int index = (int)box.Tag;
            if (box.Focused && box.Text.Length == 3 && box.SelectionStart == 3 && index < 3)
                SetFieldFocus(index + 1);
            OnTextChanged(EventArgs.Empty);
        }

        protected override void OnLeave(EventArgs e)
        {
            if (defaultValue != null)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (fields[i].Text.Length == 0)
                        fields[i].Text = defaultValue[i].ToString();
                }
            }
            base.OnLeave(e);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            foreach (TextBox box in fields)
            {
                if (box != null)
                    box.BackColor = BackColor;
            }
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if (autoHeight && fields[0] != null)
                height = fields[0].PreferredHeight + 4 + Height - ClientSize.Height;
            base.SetBoundsCore(x, y, width, height, specified);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (fields[3] == null)
                return;
            int fieldWidth = Math.Max((ClientSize.Width - 3 * DotWidth) / 4, 1);
            int fieldHeight = fields[0].PreferredHeight;
            int top = Math.Max((ClientSize.Height - fieldHeight) / 2, 0);
            for (int i = 0; i < 4; i++)
                fields[i].SetBounds(i * (fieldWidth + DotWidth), top, fieldWidth, fieldHeight);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Brush brush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
            using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                for (int i = 0; i < 3; i++)
                    e.Graphics.DrawString(".", Font, brush, new RectangleF(fields[i].Right, fields[i].Top, DotWidth, fields[i].Height), format);
            }
        }

        private int DotWidth
        {
            get { return TextRenderer.MeasureText(".", Font).Width; }
        }
    }
}
