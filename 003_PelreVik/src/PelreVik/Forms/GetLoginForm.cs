using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace PelreVik
{
    /// <summary>
    /// Авторизация на приборе (ServerForm.GetLogin, ответ прибора "недостаточно прав"):
    /// пароль из 6 символов, Login - его байты в кодировке 1251.
    /// </summary>
    public class GetLoginForm : Form
    {
        private Label PwdLabel;
        private TextBox PwdTextBox;
        private Button OKBtn;
        private Button CancelBtn;

        public byte[] Login = null;

        public GetLoginForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.PwdLabel = new Label();
            this.PwdTextBox = new TextBox();
            this.OKBtn = new Button();
            this.CancelBtn = new Button();
            this.SuspendLayout();
            this.PwdLabel.AutoSize = true;
            this.PwdLabel.Location = new Point(12, 15);
            this.PwdLabel.Name = "PwdLabel";
            this.PwdLabel.Text = "Пароль (6 символов):";
            this.PwdTextBox.Location = new Point(140, 12);
            this.PwdTextBox.MaxLength = 6;
            this.PwdTextBox.Name = "PwdTextBox";
            this.PwdTextBox.Size = new Size(112, 20);
            this.PwdTextBox.TabIndex = 0;
            this.PwdTextBox.UseSystemPasswordChar = true;
            this.OKBtn.Location = new Point(86, 45);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new Size(80, 25);
            this.OKBtn.TabIndex = 1;
            this.OKBtn.Text = "ОК";
            this.OKBtn.Click += new EventHandler(this.OKBtn_Click);
            this.CancelBtn.DialogResult = DialogResult.Cancel;
            this.CancelBtn.Location = new Point(172, 45);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new Size(80, 25);
            this.CancelBtn.TabIndex = 2;
            this.CancelBtn.Text = "Отмена";
            this.AcceptButton = this.OKBtn;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new Size(264, 82);
            this.Controls.Add(this.PwdLabel);
            this.Controls.Add(this.PwdTextBox);
            this.Controls.Add(this.OKBtn);
            this.Controls.Add(this.CancelBtn);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GetLoginForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Авторизация на приборе";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            if (PwdTextBox.Text.Length < 6)
            {
                MessageBox.Show(this, "Пароль должен содержать 6 символов", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                PwdTextBox.Focus();
                return;
            }
            Login = Encoding.Convert(Encoding.Unicode, Encoding.GetEncoding(1251), Encoding.Unicode.GetBytes(PwdTextBox.Text));
            this.DialogResult = DialogResult.OK;
        }
    }
}
