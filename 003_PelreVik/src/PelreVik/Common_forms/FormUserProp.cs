/*
 * Changes the password of the login held in a shared settings object. Pressing OK runs the checks:
 * all three fields must be filled, the old password must equal the stored one, and the new
 * password must match its confirmation. Only then is the new password written into the settings
 * object and the object saved through ConfigXML. After three wrong old-password entries the dialog
 * closes with Cancel.
 */
using PelreVik.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelreVik.Common_forms
{
    public class FormUserProp : Form
    {
        private IContainer components = null;
        private Label label2;
        private TextBox LoginBox;
        private TextBox PasswordBox1;
        private Label label3;
        private TextBox PasswordBox2;
        private Label label4;
        private Button button1;
        private Button button2;
        private Label label1;
        private TextBox PasswordOld;
        /// <summary>
        /// Counts wrong old-password entries; it is reset to 0 on construction and again on Load.
        /// </summary>
        private int repeatold;
        /// <summary>
        /// This is the caller's object, changed in place, so the caller sees the new password after
        /// OK.
        /// </summary>
        private DataProperties dp;

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label2 = new Label();
            this.LoginBox = new TextBox();
            this.PasswordBox1 = new TextBox();
            this.label3 = new Label();
            this.PasswordBox2 = new TextBox();
            this.label4 = new Label();
            this.button1 = new Button();
            this.button2 = new Button();
            this.label1 = new Label();
            this.PasswordOld = new TextBox();
            this.SuspendLayout();
            this.label2.AutoSize = true;
            this.label2.Location = new Point(3, 23);
            this.label2.Name = "label2";
            this.label2.Size = new Size(41, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Логин:";
            this.label2.TextAlign = ContentAlignment.MiddleLeft;
            this.LoginBox.AllowDrop = true;
            this.LoginBox.Anchor = AnchorStyles.Left;
            this.LoginBox.Location = new Point(162, 20);
            this.LoginBox.Margin = new Padding(3, 3, 9, 3);
            this.LoginBox.MaxLength = 16;
            this.LoginBox.Name = "LoginBox";
            this.LoginBox.Size = new Size(227, 20);
            this.LoginBox.TabIndex = 1;
            this.PasswordBox1.Anchor = AnchorStyles.Left;
            this.PasswordBox1.Location = new Point(162, 97);
            this.PasswordBox1.MaxLength = 16;
            this.PasswordBox1.Name = "PasswordBox1";
            this.PasswordBox1.PasswordChar = '*';
            this.PasswordBox1.Size = new Size(227, 20);
            this.PasswordBox1.TabIndex = 3;
            this.label3.Location = new Point(3, 97);
            this.label3.Name = "label3";
            this.label3.Size = new Size(128, 27);
            this.label3.TabIndex = 4;
            this.label3.Text = "Новый пароль:";
            this.label3.TextAlign = ContentAlignment.MiddleLeft;
            this.PasswordBox2.Anchor = AnchorStyles.Left;
            this.PasswordBox2.Location = new Point(162, 140);
            this.PasswordBox2.MaxLength = 16;
            this.PasswordBox2.Name = "PasswordBox2";
            this.PasswordBox2.PasswordChar = '*';
            this.PasswordBox2.Size = new Size(227, 20);
            this.PasswordBox2.TabIndex = 4;
            this.label4.Location = new Point(3, 134);
            this.label4.Name = "label4";
            this.label4.Size = new Size(143, 26);
            this.label4.TabIndex = 6;
            this.label4.Text = "Подтверждение пароля:";
            this.label4.TextAlign = ContentAlignment.MiddleLeft;
            this.button1.FlatStyle = FlatStyle.System;
            this.button1.Location = new Point(162, 197);
            this.button1.Name = "button1";
            this.button1.Size = new Size(126, 27);
            this.button1.TabIndex = 5;
            this.button1.Text = "ОК";
            this.button1.Click += new EventHandler(this.button1_Click);
            this.button2.DialogResult = DialogResult.Cancel;
            this.button2.FlatStyle = FlatStyle.System;
            this.button2.Location = new Point(318, 197);
            this.button2.Name = "button2";
            this.button2.Size = new Size(126, 27);
            this.button2.TabIndex = 6;
            this.button2.Text = "Отмена";
            this.button2.Click += new EventHandler(this.button2_Click);
            this.label1.Location = new Point(3, 46);
            this.label1.Name = "label1";
            this.label1.Size = new Size(128, 27);
            this.label1.TabIndex = 10;
            this.label1.Text = " пароль:";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            this.PasswordOld.Anchor = AnchorStyles.Left;
            this.PasswordOld.Location = new Point(162, 50);
            this.PasswordOld.MaxLength = 16;
            this.PasswordOld.Name = "PasswordOld";
            this.PasswordOld.PasswordChar = '*';
            this.PasswordOld.Size = new Size(227, 20);
            this.PasswordOld.TabIndex = 2;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(456, 253);
            this.Controls.Add((Control)this.PasswordOld);
            this.Controls.Add((Control)this.label1);
            this.Controls.Add((Control)this.label2);
            this.Controls.Add((Control)this.LoginBox);
            this.Controls.Add((Control)this.PasswordBox1);
            this.Controls.Add((Control)this.PasswordBox2);
            this.Controls.Add((Control)this.label3);
            this.Controls.Add((Control)this.label4);
            this.Controls.Add((Control)this.button1);
            this.Controls.Add((Control)this.button2);
            this.Name = "FormUserProp";
            this.Text = "Смена пароля";
            this.Load += new EventHandler(this.FormUserProp_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public FormUserProp(DataProperties _dp)
        {
            this.dp = _dp;
            this.InitializeComponent();
            // The login is shown read-only, so only the password can change.
            this.LoginBox.Text = this.dp.Login;
            this.LoginBox.Enabled = false;
            this.repeatold = 0;
            this.PasswordOld.Focus();
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, which shows a warning, focuses the
        /// offending field where one is named, and returns false.
        /// </summary>
        private bool CheckPassword()
        {
            if (string.IsNullOrEmpty(this.PasswordOld.Text))
            {
                int num1 = (int)MessageBox.Show("Введите старый пароль", Resources._str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.PasswordOld.Focus();
                return false;
            }
            if (string.IsNullOrEmpty(this.PasswordBox1.Text))
            {
                int num1 = (int)MessageBox.Show("Введите новый пароль.", Resources._str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.PasswordBox1.Focus();
                return false;
            }
            if (string.IsNullOrEmpty(this.PasswordBox2.Text))
            {
                int num1 = (int)MessageBox.Show("Введите подтверждение нового пароля", Resources._str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.PasswordBox2.Focus();
                return false;
            }
            // The old password is compared as plain text with the password stored in the settings
            // object.
            if (this.PasswordOld.Text != this.dp.Password)
            {
                int num1 = (int)MessageBox.Show("Значения в поле \"Пароль\" введено неправильно", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.PasswordOld.Text = string.Empty;
                this.PasswordOld.Focus();
                ++this.repeatold;
                // The first two mismatches only clear the field; on the third, repeatold is 3 and
                // setting DialogResult closes the modal dialog with Cancel.
                if (this.repeatold >= 3)
                    this.DialogResult = DialogResult.Cancel;
                return false;
            }
            if (this.PasswordBox1.Text != this.PasswordBox2.Text)
            {
                int num1 = (int)MessageBox.Show("Значения полей \"Пароль\" и \"Подтверждение пароля\" не совпадают", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }

        private void ChangePassword()
        {
            PelreVikMain.AddUserLogEntry("ChangePassword called");
            // This changes the value in memory only; ChangeUserProps must run afterwards to
            // persist it.
            this.dp.Password = this.PasswordBox1.Text;
        }

        private void ChangeUserProps()
        {
            new ConfigXML().WriteDataConfig(this.dp);
        }

        private void FormUserProp_Load(object sender, EventArgs e) => this.repeatold = 0;

        private void button1_Click(object sender, EventArgs e)
        {
            if (!this.CheckPassword())
                return;
            this.ChangePassword();
            this.ChangeUserProps();
            // The OK button has no DialogResult of its own, so the form stays open whenever the
            // checks fail.
            this.DialogResult = DialogResult.OK;
        }

        private void button2_Click(object sender, EventArgs e) => this.DialogResult = DialogResult.Cancel;
    }
}
