using System;
using System.Collections.Generic;
using System.Windows.Forms;
using OLCControls;

namespace PelreVik
{
	partial class OutputUPage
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
		/// Обязательный метод для поддержки конструктора - не изменяйте 
		/// содержимое данного метода при помощи редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputUPage));
            this.DeactivationComboBox = new System.Windows.Forms.ComboBox();
            this.DeactivationLabel = new System.Windows.Forms.Label();
            this.TextLabel = new System.Windows.Forms.Label();
            this.TextTextBox = new OLCControls.EditTextKodeByte();
            this.ActivationComboBox = new System.Windows.Forms.ComboBox();
            this.ActivationLabel = new System.Windows.Forms.Label();
            this.ControlZoneComboBox = new System.Windows.Forms.ComboBox();
            this.ControlZoneLabel = new System.Windows.Forms.Label();
            this.DelayNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.DurationNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.DelayLabel = new System.Windows.Forms.Label();
            this.DurationLabel = new System.Windows.Forms.Label();
            this.UnitLabel = new System.Windows.Forms.Label();
            this.UnitLabel1 = new System.Windows.Forms.Label();
            this.ZonesButton = new System.Windows.Forms.Button();
            this.AddZoneButton = new System.Windows.Forms.Button();
            this.ActivationILabel = new System.Windows.Forms.Label();
            this.ActivationIComboBox = new System.Windows.Forms.ComboBox();
            this.DeactivationILabel = new System.Windows.Forms.Label();
            this.DeactivationIComboBox = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.DelayNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DurationNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // DeactivationComboBox
            // 
            this.DeactivationComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.DeactivationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DeactivationComboBox.FormattingEnabled = true;
            this.DeactivationComboBox.Location = new System.Drawing.Point(178, 90);
            this.DeactivationComboBox.Name = "DeactivationComboBox";
            this.DeactivationComboBox.Size = new System.Drawing.Size(208, 21);
            this.DeactivationComboBox.TabIndex = 5;
            // 
            // DeactivationLabel
            // 
            this.DeactivationLabel.AutoSize = true;
            this.DeactivationLabel.Location = new System.Drawing.Point(3, 93);
            this.DeactivationLabel.Name = "DeactivationLabel";
            this.DeactivationLabel.Size = new System.Drawing.Size(122, 13);
            this.DeactivationLabel.TabIndex = 0;
            this.DeactivationLabel.Text = "Условие деактивации:";
            // 
            // TextLabel
            // 
            this.TextLabel.AutoSize = true;
            this.TextLabel.Location = new System.Drawing.Point(3, 153);
            this.TextLabel.Name = "TextLabel";
            this.TextLabel.Size = new System.Drawing.Size(115, 13);
            this.TextLabel.TabIndex = 0;
            this.TextLabel.Text = "Текстовое описание:";
            // 
            // TextTextBox
            // 
            this.TextTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TextTextBox.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.TextTextBox.Location = new System.Drawing.Point(133, 150);
            this.TextTextBox.MaxLength = 20;
            this.TextTextBox.Name = "TextTextBox";
            this.TextTextBox.Size = new System.Drawing.Size(256, 23);
            this.TextTextBox.TabIndex = 7;
            // 
            // ActivationComboBox
            // 
            this.ActivationComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ActivationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ActivationComboBox.FormattingEnabled = true;
            this.ActivationComboBox.Location = new System.Drawing.Point(178, 30);
            this.ActivationComboBox.Name = "ActivationComboBox";
            this.ActivationComboBox.Size = new System.Drawing.Size(208, 21);
            this.ActivationComboBox.TabIndex = 3;
            // 
            // ActivationLabel
            // 
            this.ActivationLabel.AutoSize = true;
            this.ActivationLabel.Location = new System.Drawing.Point(3, 33);
            this.ActivationLabel.Name = "ActivationLabel";
            this.ActivationLabel.Size = new System.Drawing.Size(110, 13);
            this.ActivationLabel.TabIndex = 0;
            this.ActivationLabel.Text = "Условие активации:";
            // 
            // ControlZoneComboBox
            // 
            this.ControlZoneComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ControlZoneComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ControlZoneComboBox.FormattingEnabled = true;
            this.ControlZoneComboBox.Location = new System.Drawing.Point(178, 6);
            this.ControlZoneComboBox.Name = "ControlZoneComboBox";
            this.ControlZoneComboBox.Size = new System.Drawing.Size(184, 21);
            this.ControlZoneComboBox.TabIndex = 1;
            // 
            // ControlZoneLabel
            // 
            this.ControlZoneLabel.AutoSize = true;
            this.ControlZoneLabel.Location = new System.Drawing.Point(6, 9);
            this.ControlZoneLabel.Name = "ControlZoneLabel";
            this.ControlZoneLabel.Size = new System.Drawing.Size(112, 13);
            this.ControlZoneLabel.TabIndex = 0;
            this.ControlZoneLabel.Text = "Зона расположения:";
            // 
            // DelayNumericUpDown
            // 
            this.DelayNumericUpDown.Location = new System.Drawing.Point(70, 180);
            this.DelayNumericUpDown.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.DelayNumericUpDown.Name = "DelayNumericUpDown";
            this.DelayNumericUpDown.Size = new System.Drawing.Size(40, 20);
            this.DelayNumericUpDown.TabIndex = 8;
            // 
            // DurationNumericUpDown
            // 
            this.DurationNumericUpDown.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.DurationNumericUpDown.Location = new System.Drawing.Point(210, 180);
            this.DurationNumericUpDown.Maximum = new decimal(new int[] {
            600,
            0,
            0,
            0});
            this.DurationNumericUpDown.Name = "DurationNumericUpDown";
            this.DurationNumericUpDown.Size = new System.Drawing.Size(50, 20);
            this.DurationNumericUpDown.TabIndex = 9;
            this.DurationNumericUpDown.ValueChanged += new System.EventHandler(this.DurationNumericUpDown_ValueChanged);
            // 
            // DelayLabel
            // 
            this.DelayLabel.Location = new System.Drawing.Point(3, 180);
            this.DelayLabel.Name = "DelayLabel";
            this.DelayLabel.Size = new System.Drawing.Size(65, 26);
            this.DelayLabel.TabIndex = 0;
            this.DelayLabel.Text = "Включить с задержкой";
            // 
            // DurationLabel
            // 
            this.DurationLabel.Location = new System.Drawing.Point(145, 180);
            this.DurationLabel.Name = "DurationLabel";
            this.DurationLabel.Size = new System.Drawing.Size(65, 26);
            this.DurationLabel.TabIndex = 0;
            this.DurationLabel.Text = " на время";
            // 
            // UnitLabel1
            // 
            this.UnitLabel1.AutoSize = false;
            this.UnitLabel1.Location = new System.Drawing.Point(115, 180);
            this.UnitLabel1.Name = "UnitLabel1";
            this.UnitLabel1.Size = new System.Drawing.Size(25, 13);
            this.UnitLabel1.TabIndex = 0;
            this.UnitLabel1.Text = "сек";
            this.UnitLabel1.Visible = false;
            // 
            // UnitLabel
            // 
            this.UnitLabel.AutoSize = true;
            this.UnitLabel.Location = new System.Drawing.Point(260, 180);
            this.UnitLabel.Name = "UnitLabel";
            this.UnitLabel.Size = new System.Drawing.Size(25, 13);
            this.UnitLabel.TabIndex = 0;
            this.UnitLabel.Text = "сек";
            // 
            // ZonesButton
            // 
            this.ZonesButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ZonesButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ZonesButton.Location = new System.Drawing.Point(278, 180);
            this.ZonesButton.Name = "ZonesButton";
            this.ZonesButton.Size = new System.Drawing.Size(121, 23);
            this.ZonesButton.TabIndex = 10;
            this.ZonesButton.Text = "Зоны срабатывания";
            this.ZonesButton.UseVisualStyleBackColor = false;
            // 
            // AddZoneButton
            // 
            this.AddZoneButton.BackColor = System.Drawing.SystemColors.Control;
            this.AddZoneButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.AddZoneButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AddZoneButton.Image = ((System.Drawing.Image)(resources.GetObject("AddZoneButton.Image")));
            this.AddZoneButton.Location = new System.Drawing.Point(380, 6);
            this.AddZoneButton.Name = "AddZoneButton";
            this.AddZoneButton.Size = new System.Drawing.Size(40, 21);
            this.AddZoneButton.TabIndex = 2;
            this.AddZoneButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.AddZoneButton.UseVisualStyleBackColor = false;
            // 
            // ActivationILabel
            // 
            this.ActivationILabel.AutoSize = true;
            this.ActivationILabel.Location = new System.Drawing.Point(6, 60);
            this.ActivationILabel.Name = "ActivationILabel";
            this.ActivationILabel.Size = new System.Drawing.Size(166, 13);
            this.ActivationILabel.TabIndex = 0;
            this.ActivationILabel.Text = "Извещение при срабатывании:";
            // 
            // ActivationIComboBox
            // 
            this.ActivationIComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ActivationIComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ActivationIComboBox.FormattingEnabled = true;
            this.ActivationIComboBox.Location = new System.Drawing.Point(178, 63);
            this.ActivationIComboBox.Name = "ActivationIComboBox";
            this.ActivationIComboBox.Size = new System.Drawing.Size(208, 21);
            this.ActivationIComboBox.TabIndex = 4;
            // 
            // DeactivationILabel
            // 
            this.DeactivationILabel.AutoSize = true;
            this.DeactivationILabel.Location = new System.Drawing.Point(6, 120);
            this.DeactivationILabel.Name = "DeactivationILabel";
            this.DeactivationILabel.Size = new System.Drawing.Size(137, 13);
            this.DeactivationILabel.TabIndex = 0;
            this.DeactivationILabel.Text = "Извещение деактивации:";
            // 
            // DeactivationIComboBox
            // 
            this.DeactivationIComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.DeactivationIComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DeactivationIComboBox.FormattingEnabled = true;
            this.DeactivationIComboBox.Location = new System.Drawing.Point(178, 123);
            this.DeactivationIComboBox.Name = "DeactivationIComboBox";
            this.DeactivationIComboBox.Size = new System.Drawing.Size(208, 21);
            this.DeactivationIComboBox.TabIndex = 6;
            // 
            // OutputUPage
            // 
            this.Controls.Add(this.ZonesButton);
            this.Controls.Add(this.UnitLabel);
            this.Controls.Add(this.UnitLabel1);
            this.Controls.Add(this.DurationLabel);
            this.Controls.Add(this.DelayLabel);
            this.Controls.Add(this.DurationNumericUpDown);
            this.Controls.Add(this.DelayNumericUpDown);
            this.Controls.Add(this.DeactivationComboBox);
            this.Controls.Add(this.DeactivationLabel);
            this.Controls.Add(this.DeactivationIComboBox);
            this.Controls.Add(this.DeactivationILabel);
            this.Controls.Add(this.TextLabel);
            this.Controls.Add(this.TextTextBox);
            this.Controls.Add(this.ActivationIComboBox);
            this.Controls.Add(this.ActivationILabel);
            this.Controls.Add(this.ActivationComboBox);
            this.Controls.Add(this.ActivationLabel);
            this.Controls.Add(this.ControlZoneComboBox);
            this.Controls.Add(this.ControlZoneLabel);
            this.Controls.Add(this.AddZoneButton);
            this.Size = new System.Drawing.Size(392, 210);
            ((System.ComponentModel.ISupportInitialize)(this.DelayNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DurationNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		public event EventHandler ZonesButtonClick
		{
			add { this.ZonesButton.Click += value; }
			remove { this.ZonesButton.Click -= value; }
		}
		
		private System.Windows.Forms.ComboBox DeactivationComboBox;
		private System.Windows.Forms.Label DeactivationLabel;
		private System.Windows.Forms.Label TextLabel;
		public byte Delay
		{
			get { return (byte)this.DelayNumericUpDown.Value; }
			set { this.DelayNumericUpDown.Value = value; }
		}
		public ushort Duration
		{
			get { return (ushort)this.DurationNumericUpDown.Value; }
			set { this.DurationNumericUpDown.Value = value; }
		}
		public string DeactivationCondition
		{
			get 
            {
                switch (typeU)
                {
                    case ZBUS.UNITESTDEVICES.A16_UOP_B:
                        return ((KeyValuePair<int, string>)this.DeactivationComboBox.SelectedItem).Value;
                    case ZBUS.UNITESTDEVICES.Makc_U:
                        return ((KeyValuePair<int, string>)this.DeactivationComboBox.SelectedItem).Value;
                    default: 
                        return ((KeyValuePair<int, string>)this.DeactivationComboBox.SelectedItem).Value;
                }
            }
			set 
            {
                switch (typeU)
                {
                    case ZBUS.UNITESTDEVICES.A16_UOP_B:
                        DeactivationComboBox.SelectedValue = (int)ZBUS.ZBUSBase.GetCodeByNoticeString(value);
                        break;
                    case ZBUS.UNITESTDEVICES.Makc_U:
                        DeactivationComboBox.SelectedValue = (int)ZBUS.ZBUSBase.GetCodeByNoticeString(value);
                        break;
                    default: 
                        DeactivationComboBox.SelectedValue = (int)ZBUS.ZBUSBase.GetCodeByNoticeString(value);
                        break;
                }
                if (this.DeactivationComboBox.SelectedValue == null)
                {
                    this.DeactivationComboBox.SelectedValue = 0;
                }
            }
		}
        public string DeactivationICondition
        {
            get
            {
                switch (typeU)
                {
                    case ZBUS.UNITESTDEVICES.A16_UOP_B:
                        return ((KeyValuePair<int, string>)this.DeactivationIComboBox.SelectedItem).Value;
                    case ZBUS.UNITESTDEVICES.Makc_U:
                        return ((KeyValuePair<int, string>)this.DeactivationIComboBox.SelectedItem).Value;
                    default:
                        return ((KeyValuePair<int, string>)this.DeactivationIComboBox.SelectedItem).Value;
                }
            }
            set
            {
                switch (typeU)
                {
                    case ZBUS.UNITESTDEVICES.A16_UOP_B:
                        DeactivationIComboBox.SelectedValue = (int)ZBUS.ZBUSBase.GetCodeByNoticeString(value);
                        break;
                    case ZBUS.UNITESTDEVICES.Makc_U:
                        DeactivationIComboBox.SelectedValue = (int)ZBUS.ZBUSBase.GetCodeByNoticeString(value);
                        break;
                    default:
                        DeactivationIComboBox.SelectedValue = (int)ZBUS.ZBUSBase.GetCodeByNoticeString(value);
                        break;
                }
                if (this.DeactivationIComboBox.SelectedValue == null)
                {
                    this.DeactivationIComboBox.SelectedValue = 0;
                }
            }
        }
		public ushort ControlZone
		{
			get { return this.ControlZoneComboBox.SelectedIndex == 0 ? (ushort)0 : (ushort)this.ControlZoneComboBox.SelectedItem; }
			set 
			{ 
				if (value == 0)
				{
					this.ControlZoneComboBox.SelectedIndex = 0; 
				}
				else
				{
					this.ControlZoneComboBox.SelectedItem = value; 
				}
			}
		}
		public string ActivationCondition
		{
			get 
            {
                switch (typeU)
                {
                    case ZBUS.UNITESTDEVICES.A16_UOP_B:
                        return ((KeyValuePair<int, string>)this.ActivationComboBox.SelectedItem).Value;
                    case ZBUS.UNITESTDEVICES.Makc_U:
                        return ((KeyValuePair<int, string>)this.ActivationComboBox.SelectedItem).Value;
                    default:
                        return ((KeyValuePair<int, string>)this.ActivationComboBox.SelectedItem).Value; 
                }
            }
			set 
            {
                switch (typeU)
                {
                    case ZBUS.UNITESTDEVICES.A16_UOP_B:
                        ActivationComboBox.SelectedValue = (int)ZBUS.ZBUSBase.GetCodeByNoticeString(value);
                        break;
                    case ZBUS.UNITESTDEVICES.Makc_U:
                        ActivationComboBox.SelectedValue = (int)ZBUS.ZBUSBase.GetCodeByNoticeString(value);
                        break;
                    default:
                        ActivationComboBox.SelectedValue = (int)ZBUS.ZBUSBase.GetCodeByNoticeString(value);
                        break;
                }
                if (this.ActivationComboBox.SelectedValue == null)
                {
                    this.ActivationComboBox.SelectedValue = 0;
                }
            }
		}
        public string ActivationICondition
        {
            get 
            {
                try
                {
                    switch (typeU)
                    {
                        case ZBUS.UNITESTDEVICES.A16_UOP_B:
                            return ((KeyValuePair<int, string>)this.ActivationIComboBox.SelectedItem).Value;
                        case ZBUS.UNITESTDEVICES.Makc_U: 
                            return ((KeyValuePair<int, string>)this.ActivationIComboBox.SelectedItem).Value;
                        default:
                            return ((KeyValuePair<int, string>)this.ActivationIComboBox.SelectedItem).Value;
                    }
                }
                catch (Exception)
                {
                    return ZBUS.ZBUSBase.GetNoticeStringByCode(ZBUS.NOTICES.NO_NOTICES);
                }
            }
            set
            {
                switch (typeU)
                {
                    case ZBUS.UNITESTDEVICES.A16_UOP_B:
                        ActivationIComboBox.SelectedValue = (int)ZBUS.ZBUSBase.GetCodeByNoticeString(value);
                        break;
                    case ZBUS.UNITESTDEVICES.Makc_U:
                        ActivationIComboBox.SelectedValue = (int)ZBUS.ZBUSBase.GetCodeByNoticeString(value);
                        break;
                    default:
                        ActivationIComboBox.SelectedValue = (int)ZBUS.ZBUSBase.GetCodeByNoticeString(value);
                        break;
                }
                if (this.ActivationIComboBox.SelectedValue == null)
                {
                    this.ActivationIComboBox.SelectedValue = 0;
                }
            }
        }
		public string OutputText
		{
			get { return this.TextTextBox.Text; }
			set { this.TextTextBox.Text = value; }
		}
	
		#endregion
		private EditTextKodeByte TextTextBox;
		private ComboBox ActivationComboBox;
		private Label ActivationLabel;
		private ComboBox ControlZoneComboBox;
		private Label ControlZoneLabel;
		private NumericUpDown DelayNumericUpDown;
		private NumericUpDown DurationNumericUpDown;
		private Label DelayLabel;
		private Label DurationLabel;
		private Label UnitLabel;
		private Label UnitLabel1;
        private Button ZonesButton;
        private Button AddZoneButton;
        private Label ActivationILabel;
        private ComboBox ActivationIComboBox;
        private Label DeactivationILabel;
        private ComboBox DeactivationIComboBox;
	}
}
