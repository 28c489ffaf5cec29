namespace PelreVik
{
    partial class ZeusKLOInitForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZeusKLOInitForm));
            this.StartZoneNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.FinalZoneNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.StartGroupNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.FinalGroupNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.OKBtn = new System.Windows.Forms.Button();
            this.WarningLabel = new System.Windows.Forms.Label();
            this.StartZoneLabel = new System.Windows.Forms.Label();
            this.FinalZoneLabel = new System.Windows.Forms.Label();
            this.StartGroupLabel = new System.Windows.Forms.Label();
            this.FinalGroupLabel = new System.Windows.Forms.Label();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.InfoToolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.StartZoneNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FinalZoneNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartGroupNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FinalGroupNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // StartZoneNumericUpDown
            // 
            this.StartZoneNumericUpDown.Location = new System.Drawing.Point(120, 41);
            this.StartZoneNumericUpDown.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.StartZoneNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.StartZoneNumericUpDown.Name = "StartZoneNumericUpDown";
            this.StartZoneNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.StartZoneNumericUpDown.TabIndex = 1;
            this.StartZoneNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.StartZoneNumericUpDown.ValueChanged += new System.EventHandler(this.StartZoneNumericUpDown_ValueChanged);
            // 
            // FinalZoneNumericUpDown
            // 
            this.FinalZoneNumericUpDown.Location = new System.Drawing.Point(120, 67);
            this.FinalZoneNumericUpDown.Maximum = new decimal(new int[] {
            240,
            0,
            0,
            0});
            this.FinalZoneNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.FinalZoneNumericUpDown.Name = "FinalZoneNumericUpDown";
            this.FinalZoneNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.FinalZoneNumericUpDown.TabIndex = 2;
            this.FinalZoneNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // StartGroupNumericUpDown
            // 
            this.StartGroupNumericUpDown.Location = new System.Drawing.Point(120, 93);
            this.StartGroupNumericUpDown.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.StartGroupNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.StartGroupNumericUpDown.Name = "StartGroupNumericUpDown";
            this.StartGroupNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.StartGroupNumericUpDown.TabIndex = 3;
            this.StartGroupNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.StartGroupNumericUpDown.ValueChanged += new System.EventHandler(this.StartGroupNumericUpDown_ValueChanged);
            // 
            // FinalGroupNumericUpDown
            // 
            this.FinalGroupNumericUpDown.Location = new System.Drawing.Point(120, 119);
            this.FinalGroupNumericUpDown.Maximum = new decimal(new int[] {
            240,
            0,
            0,
            0});
            this.FinalGroupNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.FinalGroupNumericUpDown.Name = "FinalGroupNumericUpDown";
            this.FinalGroupNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.FinalGroupNumericUpDown.TabIndex = 4;
            this.FinalGroupNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // OKBtn
            // 
            this.OKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.OKBtn.Location = new System.Drawing.Point(84, 165);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new System.Drawing.Size(75, 23);
            this.OKBtn.TabIndex = 5;
            this.OKBtn.Text = "ОК";
            this.OKBtn.UseVisualStyleBackColor = true;
            this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            // 
            // WarningLabel
            // 
            this.WarningLabel.Location = new System.Drawing.Point(12, 9);
            this.WarningLabel.Name = "WarningLabel";
            this.WarningLabel.Size = new System.Drawing.Size(228, 29);
            this.WarningLabel.TabIndex = 6;
            this.WarningLabel.Text = "Задайте следующие параметры (изменить позже их будет нельзя):";
            // 
            // StartZoneLabel
            // 
            this.StartZoneLabel.AutoSize = true;
            this.StartZoneLabel.Location = new System.Drawing.Point(12, 43);
            this.StartZoneLabel.Name = "StartZoneLabel";
            this.StartZoneLabel.Size = new System.Drawing.Size(92, 13);
            this.StartZoneLabel.TabIndex = 7;
            this.StartZoneLabel.Text = "Начальная зона:";
            // 
            // FinalZoneLabel
            // 
            this.FinalZoneLabel.AutoSize = true;
            this.FinalZoneLabel.Location = new System.Drawing.Point(12, 69);
            this.FinalZoneLabel.Name = "FinalZoneLabel";
            this.FinalZoneLabel.Size = new System.Drawing.Size(85, 13);
            this.FinalZoneLabel.TabIndex = 8;
            this.FinalZoneLabel.Text = "Конечная зона:";
            // 
            // StartGroupLabel
            // 
            this.StartGroupLabel.AutoSize = true;
            this.StartGroupLabel.Location = new System.Drawing.Point(12, 95);
            this.StartGroupLabel.Name = "StartGroupLabel";
            this.StartGroupLabel.Size = new System.Drawing.Size(102, 13);
            this.StartGroupLabel.TabIndex = 9;
            this.StartGroupLabel.Text = "Начальная группа:";
            // 
            // FinalGroupLabel
            // 
            this.FinalGroupLabel.AutoSize = true;
            this.FinalGroupLabel.Location = new System.Drawing.Point(12, 121);
            this.FinalGroupLabel.Name = "FinalGroupLabel";
            this.FinalGroupLabel.Size = new System.Drawing.Size(95, 13);
            this.FinalGroupLabel.TabIndex = 10;
            this.FinalGroupLabel.Text = "Конечная группа:";
            // 
            // CancelBtn
            // 
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CancelBtn.Location = new System.Drawing.Point(165, 165);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 23);
            this.CancelBtn.TabIndex = 6;
            this.CancelBtn.Text = "Отмена";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // InfoToolTip
            // 
            this.InfoToolTip.AutomaticDelay = 0;
            this.InfoToolTip.AutoPopDelay = 60000;
            this.InfoToolTip.InitialDelay = 0;
            this.InfoToolTip.IsBalloon = true;
            this.InfoToolTip.ReshowDelay = 0;
            this.InfoToolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.InfoToolTip.ToolTipTitle = "Занятые диапазоны:";
            // 
            // ZeusKLOInitForm
            // 
            this.AcceptButton = this.OKBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(252, 198);
            this.ControlBox = false;
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.FinalGroupLabel);
            this.Controls.Add(this.StartGroupLabel);
            this.Controls.Add(this.FinalZoneLabel);
            this.Controls.Add(this.StartZoneLabel);
            this.Controls.Add(this.WarningLabel);
            this.Controls.Add(this.OKBtn);
            this.Controls.Add(this.FinalGroupNumericUpDown);
            this.Controls.Add(this.StartGroupNumericUpDown);
            this.Controls.Add(this.FinalZoneNumericUpDown);
            this.Controls.Add(this.StartZoneNumericUpDown);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ZeusKLOInitForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Инициализация КЛО";
            ((System.ComponentModel.ISupportInitialize)(this.StartZoneNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FinalZoneNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartGroupNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FinalGroupNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public ushort StartZone 
        {
            get { return (ushort)StartZoneNumericUpDown.Value; }
            set { StartZoneNumericUpDown.Value = value; }
        }

        public ushort FinalZone
        {
            get { return (ushort)FinalZoneNumericUpDown.Value; }
            set { FinalZoneNumericUpDown.Value = value; }
        }

        public ushort StartGroup
        {
            get { return (ushort)StartGroupNumericUpDown.Value; }
            set { StartGroupNumericUpDown.Value = value; }
        }

        public ushort FinalGroup
        {
            get { return (ushort)FinalGroupNumericUpDown.Value; }
            set { FinalGroupNumericUpDown.Value = value; }
        }

        private System.Windows.Forms.NumericUpDown StartZoneNumericUpDown;
        private System.Windows.Forms.NumericUpDown FinalZoneNumericUpDown;
        private System.Windows.Forms.NumericUpDown StartGroupNumericUpDown;
        private System.Windows.Forms.NumericUpDown FinalGroupNumericUpDown;
        private System.Windows.Forms.Button OKBtn;
        private System.Windows.Forms.Label WarningLabel;
        private System.Windows.Forms.Label StartZoneLabel;
        private System.Windows.Forms.Label FinalZoneLabel;
        private System.Windows.Forms.Label StartGroupLabel;
        private System.Windows.Forms.Label FinalGroupLabel;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.ToolTip InfoToolTip;
    }
}
