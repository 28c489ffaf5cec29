namespace PelreVik
{
    partial class UserForm
    {
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserForm));
            this.UserIDLabel = new System.Windows.Forms.Label();
            this.UserIDTextBox = new OLCControls.EditTextKodeByte();
            this.UserPwdLabel = new System.Windows.Forms.Label();
            this.UserPwdTextBox = new OLCControls.EditTextKodeByte();
            this.AccessLabel = new System.Windows.Forms.Label();
            this.AccessComboBox = new System.Windows.Forms.ComboBox();
            this.AllGroupsCheckBox = new System.Windows.Forms.CheckBox();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.OKBtn = new System.Windows.Forms.Button();
            this.UnionComboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.AddUnionButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // UserIDLabel
            // 
            this.UserIDLabel.AutoSize = true;
            this.UserIDLabel.Location = new System.Drawing.Point(37, 15);
            this.UserIDLabel.Name = "UserIDLabel";
            this.UserIDLabel.Size = new System.Drawing.Size(52, 13);
            this.UserIDLabel.TabIndex = 0;
            this.UserIDLabel.Text = "Имя (ID):";
            // 
            // UserIDTextBox
            // 
            this.UserIDTextBox.Location = new System.Drawing.Point(95, 12);
            this.UserIDTextBox.MaxLength = 14;
            this.UserIDTextBox.Name = "UserIDTextBox";
            this.UserIDTextBox.Size = new System.Drawing.Size(214, 20);
            this.UserIDTextBox.TabIndex = 1;
            // 
            // UserPwdLabel
            // 
            this.UserPwdLabel.AutoSize = true;
            this.UserPwdLabel.Location = new System.Drawing.Point(42, 41);
            this.UserPwdLabel.Name = "UserPwdLabel";
            this.UserPwdLabel.Size = new System.Drawing.Size(48, 13);
            this.UserPwdLabel.TabIndex = 2;
            this.UserPwdLabel.Text = "Пароль:";
            // 
            // UserPwdTextBox
            // 
            this.UserPwdTextBox.Location = new System.Drawing.Point(96, 38);
            this.UserPwdTextBox.MaxLength = 6;
            this.UserPwdTextBox.Name = "UserPwdTextBox";
            this.UserPwdTextBox.Size = new System.Drawing.Size(213, 20);
            this.UserPwdTextBox.TabIndex = 3;
            this.UserPwdTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.UserPwdTextBox_KeyPress);
            // 
            // AccessLabel
            // 
            this.AccessLabel.AutoSize = true;
            this.AccessLabel.Location = new System.Drawing.Point(43, 67);
            this.AccessLabel.Name = "AccessLabel";
            this.AccessLabel.Size = new System.Drawing.Size(47, 13);
            this.AccessLabel.TabIndex = 5;
            this.AccessLabel.Text = "Доступ:";
            // 
            // AccessComboBox
            // 
            this.AccessComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.AccessComboBox.FormattingEnabled = true;
            this.AccessComboBox.Location = new System.Drawing.Point(96, 64);
            this.AccessComboBox.Name = "AccessComboBox";
            this.AccessComboBox.Size = new System.Drawing.Size(214, 21);
            this.AccessComboBox.TabIndex = 6;
            this.AccessComboBox.SelectedIndexChanged += new System.EventHandler(this.AccessComboBox_SelectedIndexChanged);
            // 
            // AllGroupsCheckBox
            // 
            this.AllGroupsCheckBox.AutoSize = true;
            this.AllGroupsCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AllGroupsCheckBox.Location = new System.Drawing.Point(11, 125);
            this.AllGroupsCheckBox.Name = "AllGroupsCheckBox";
            this.AllGroupsCheckBox.Size = new System.Drawing.Size(188, 17);
            this.AllGroupsCheckBox.TabIndex = 9;
            this.AllGroupsCheckBox.Text = "Постановка и снятие всех групп";
            this.AllGroupsCheckBox.UseVisualStyleBackColor = true;
            // 
            // CancelBtn
            // 
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CancelBtn.Location = new System.Drawing.Point(234, 148);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 23);
            this.CancelBtn.TabIndex = 11;
            this.CancelBtn.Text = "Отмена";
            this.CancelBtn.UseVisualStyleBackColor = true;
            // 
            // OKBtn
            // 
            this.OKBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.OKBtn.Location = new System.Drawing.Point(153, 148);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new System.Drawing.Size(75, 23);
            this.OKBtn.TabIndex = 10;
            this.OKBtn.Text = "ОК";
            this.OKBtn.UseVisualStyleBackColor = true;
            this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            // 
            // UnionComboBox
            // 
            this.UnionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.UnionComboBox.FormattingEnabled = true;
            this.UnionComboBox.Location = new System.Drawing.Point(96, 92);
            this.UnionComboBox.Name = "UnionComboBox";
            this.UnionComboBox.Size = new System.Drawing.Size(187, 21);
            this.UnionComboBox.TabIndex = 12;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 95);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 13);
            this.label1.TabIndex = 13;
            this.label1.Text = "Объединение:";
            // 
            // AddUnionButton
            // 
            this.AddUnionButton.BackColor = System.Drawing.SystemColors.Control;
            this.AddUnionButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.AddUnionButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AddUnionButton.Image = ((System.Drawing.Image)(resources.GetObject("AddUnionButton.Image")));
            this.AddUnionButton.Location = new System.Drawing.Point(289, 92);
            this.AddUnionButton.Name = "AddUnionButton";
            this.AddUnionButton.Size = new System.Drawing.Size(21, 21);
            this.AddUnionButton.TabIndex = 27;
            this.AddUnionButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.AddUnionButton.UseVisualStyleBackColor = false;
            this.AddUnionButton.Click += new System.EventHandler(this.AddUnionButton_Click);
            // 
            // UserForm
            // 
            this.AcceptButton = this.OKBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(322, 178);
            this.Controls.Add(this.AddUnionButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.UnionComboBox);
            this.Controls.Add(this.OKBtn);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.AllGroupsCheckBox);
            this.Controls.Add(this.AccessComboBox);
            this.Controls.Add(this.AccessLabel);
            this.Controls.Add(this.UserPwdTextBox);
            this.Controls.Add(this.UserPwdLabel);
            this.Controls.Add(this.UserIDTextBox);
            this.Controls.Add(this.UserIDLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Пользователь \"Зевс\"";
            this.Shown += new System.EventHandler(this.UserForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label UserIDLabel;
        private OLCControls.EditTextKodeByte UserIDTextBox;
        private System.Windows.Forms.Label UserPwdLabel;
        private OLCControls.EditTextKodeByte UserPwdTextBox;
        private System.Windows.Forms.Label AccessLabel;
        private System.Windows.Forms.ComboBox AccessComboBox;
        private System.Windows.Forms.CheckBox AllGroupsCheckBox;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Button OKBtn;
        private System.Windows.Forms.ComboBox UnionComboBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button AddUnionButton;
    }
}
