/*
 * Provides one settings tab for a numbered output, letting the user pick its activation and
 * deactivation conditions, a switch-on delay, an on-time, a text description and an optional
 * control zone. The constructor builds the controls, then fills both condition lists from every
 * FIRE_EVENTABLE_NOTICES_OUT value, sorted by display text, with NO_NOTICES preselected. Callers
 * read and write the settings through the typed properties rather than touching controls. The
 * zones button is exposed only as an event, so whoever owns the page handles the click.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using OLCControls;
using ZBUS;

namespace PelreVik
{
  public  class OutputPage : TabPage
  {
      #region InitializeComponent
      private IContainer components;
      ComboBox DeactivationComboBox;
      Label DeactivationLabel;
      Label TextLabel;
      EditTextKodeByte TextTextBox;
      ComboBox ActivationComboBox;
      Label ActivationLabel;
      ComboBox ControlZoneComboBox;
      Label ControlZoneLabel;
      NumericUpDown DelayNumericUpDown;
      NumericUpDown DurationNumericUpDown;
      Label DelayLabel;
      Label DurationLabel;
      Label UnitLabel;
      Button ZonesButton;

      protected override void Dispose(bool disposing)
      {
          if (disposing && components != null)
          {
              components.Dispose();
          }
          base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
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
          this.ZonesButton = new System.Windows.Forms.Button();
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
          this.DeactivationComboBox.Location = new System.Drawing.Point(133, 44);
          this.DeactivationComboBox.Name = "DeactivationComboBox";
          this.DeactivationComboBox.Size = new System.Drawing.Size(256, 21);
          this.DeactivationComboBox.TabIndex = 5;
          // 
          // DeactivationLabel
          // 
          this.DeactivationLabel.AutoSize = true;
          this.DeactivationLabel.Location = new System.Drawing.Point(3, 47);
          this.DeactivationLabel.Name = "DeactivationLabel";
          this.DeactivationLabel.Size = new System.Drawing.Size(122, 13);
          this.DeactivationLabel.TabIndex = 4;
          this.DeactivationLabel.Text = "Условие деактивации:";
          // 
          // TextLabel
          // 
          this.TextLabel.AutoSize = true;
          this.TextLabel.Location = new System.Drawing.Point(3, 113);
          this.TextLabel.Name = "TextLabel";
          this.TextLabel.Size = new System.Drawing.Size(115, 13);
          this.TextLabel.TabIndex = 11;
          this.TextLabel.Text = "Текстовое описание:";
          // 
          // TextTextBox
          // 
          this.TextTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                      | System.Windows.Forms.AnchorStyles.Right)));
          this.TextTextBox.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
          this.TextTextBox.Location = new System.Drawing.Point(133, 110);
          this.TextTextBox.MaxLength = 20;
          this.TextTextBox.Name = "TextTextBox";
          this.TextTextBox.Size = new System.Drawing.Size(256, 23);
          this.TextTextBox.TabIndex = 12;
          // 
          // ActivationComboBox
          // 
          this.ActivationComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                      | System.Windows.Forms.AnchorStyles.Right)));
          this.ActivationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
          this.ActivationComboBox.FormattingEnabled = true;
          this.ActivationComboBox.Location = new System.Drawing.Point(133, 10);
          this.ActivationComboBox.Name = "ActivationComboBox";
          this.ActivationComboBox.Size = new System.Drawing.Size(256, 21);
          this.ActivationComboBox.TabIndex = 3;
          // 
          // ActivationLabel
          // 
          this.ActivationLabel.AutoSize = true;
          this.ActivationLabel.Location = new System.Drawing.Point(3, 13);
          this.ActivationLabel.Name = "ActivationLabel";
          this.ActivationLabel.Size = new System.Drawing.Size(110, 13);
          this.ActivationLabel.TabIndex = 2;
          this.ActivationLabel.Text = "Условие активации:";
          // 
          // ControlZoneComboBox
          // 
          this.ControlZoneComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                      | System.Windows.Forms.AnchorStyles.Right)));
          this.ControlZoneComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
          this.ControlZoneComboBox.FormattingEnabled = true;
          this.ControlZoneComboBox.Location = new System.Drawing.Point(133, 3);
          this.ControlZoneComboBox.Name = "ControlZoneComboBox";
          this.ControlZoneComboBox.Size = new System.Drawing.Size(256, 21);
          this.ControlZoneComboBox.TabIndex = 1;
          this.ControlZoneComboBox.Visible = false;
          // 
          // ControlZoneLabel
          // 
          this.ControlZoneLabel.AutoSize = true;
          this.ControlZoneLabel.Location = new System.Drawing.Point(3, 6);
          this.ControlZoneLabel.Name = "ControlZoneLabel";
          this.ControlZoneLabel.Size = new System.Drawing.Size(112, 13);
          this.ControlZoneLabel.TabIndex = 0;
          this.ControlZoneLabel.Text = "Зона расположения:";
          this.ControlZoneLabel.Visible = false;
          // 
          // DelayNumericUpDown
          // 
          this.DelayNumericUpDown.Location = new System.Drawing.Point(133, 78);
          this.DelayNumericUpDown.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
          this.DelayNumericUpDown.Name = "DelayNumericUpDown";
          this.DelayNumericUpDown.Size = new System.Drawing.Size(45, 20);
          this.DelayNumericUpDown.TabIndex = 7;
          // 
          // DurationNumericUpDown
          // 
          this.DurationNumericUpDown.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
          this.DurationNumericUpDown.Location = new System.Drawing.Point(268, 78);
          this.DurationNumericUpDown.Maximum = new decimal(new int[] {
            600,
            0,
            0,
            0});
          this.DurationNumericUpDown.Name = "DurationNumericUpDown";
          this.DurationNumericUpDown.Size = new System.Drawing.Size(55, 20);
          this.DurationNumericUpDown.TabIndex = 9;
          // 
          // DelayLabel
          // 
          this.DelayLabel.AutoSize = true;
          this.DelayLabel.Location = new System.Drawing.Point(3, 81);
          this.DelayLabel.Name = "DelayLabel";
          this.DelayLabel.Size = new System.Drawing.Size(124, 13);
          this.DelayLabel.TabIndex = 6;
          this.DelayLabel.Text = "Включить с задержкой";
          // 
          // DurationLabel
          // 
          this.DurationLabel.AutoSize = true;
          this.DurationLabel.Location = new System.Drawing.Point(184, 81);
          this.DurationLabel.Name = "DurationLabel";
          this.DurationLabel.Size = new System.Drawing.Size(78, 13);
          this.DurationLabel.TabIndex = 8;
          this.DurationLabel.Text = "сек, на время";
          // 
          // UnitLabel
          // 
          this.UnitLabel.AutoSize = true;
          this.UnitLabel.Location = new System.Drawing.Point(329, 81);
          this.UnitLabel.Name = "UnitLabel";
          this.UnitLabel.Size = new System.Drawing.Size(25, 13);
          this.UnitLabel.TabIndex = 10;
          this.UnitLabel.Text = "сек";
          // 
          // ZonesButton
          // 
          this.ZonesButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
          this.ZonesButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
          this.ZonesButton.Location = new System.Drawing.Point(268, 136);
          this.ZonesButton.Name = "ZonesButton";
          this.ZonesButton.Size = new System.Drawing.Size(121, 23);
          this.ZonesButton.TabIndex = 13;
          this.ZonesButton.Text = "Зоны срабатывания";
          this.ZonesButton.UseVisualStyleBackColor = true;
          // 
          // OutputPage
          // 
          this.Controls.Add(this.ZonesButton);
          this.Controls.Add(this.UnitLabel);
          this.Controls.Add(this.DurationLabel);
          this.Controls.Add(this.DelayLabel);
          this.Controls.Add(this.DurationNumericUpDown);
          this.Controls.Add(this.DelayNumericUpDown);
          this.Controls.Add(this.DeactivationComboBox);
          this.Controls.Add(this.DeactivationLabel);
          this.Controls.Add(this.TextLabel);
          this.Controls.Add(this.TextTextBox);
          this.Controls.Add(this.ActivationComboBox);
          this.Controls.Add(this.ActivationLabel);
          this.Controls.Add(this.ControlZoneComboBox);
          this.Controls.Add(this.ControlZoneLabel);
          this.Size = new System.Drawing.Size(392, 165);
          ((System.ComponentModel.ISupportInitialize)(this.DelayNumericUpDown)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this.DurationNumericUpDown)).EndInit();
          this.ResumeLayout(false);
          this.PerformLayout();

      }
      #endregion
      /// <summary>
      /// Subscriptions go straight onto the button's Click event, so handlers receive the button as
      /// sender, not the page.
      /// </summary>
      public event EventHandler ZonesButtonClick
      {
          add
          {
              this.ZonesButton.Click += value;
          }
          remove
          {
              this.ZonesButton.Click -= value;
          }
      }

      /// <summary>
      /// The spinner's maximum of 255 matches the byte range, so the cast in the getter cannot
      /// overflow.
      /// </summary>
      public byte Delay
      {
          get
          {
              return (byte)DelayNumericUpDown.Value;
          }
          set
          {
              DelayNumericUpDown.Value = value;
          }
      }

      /// <summary>
      /// The spinner accepts 0 to 600 in steps of 5; NumericUpDown throws
      /// ArgumentOutOfRangeException if the setter is given more than 600.
      /// </summary>
      public ushort Duration
      {
          get
          {
              return (ushort)DurationNumericUpDown.Value;
          }
          set
          {
              DurationNumericUpDown.Value = (decimal)value;
          }
      }
      public string DeactivationCondition
      {
          get
          {
              // Returns the display text of the selected item, not the enum value.
              return (DeactivationComboBox.SelectedItem as FireEventableNoticeItemOut).Text;
          }
          set
          {
              // Any failure to map the string to a notice code falls back to NO_NOTICES.
              try
              {
                  DeactivationComboBox.SelectedValue = (FIRE_EVENTABLE_NOTICES_OUT)ZBUSBase.GetCodeByNoticeString(value);
              }
              catch { DeactivationComboBox.SelectedValue = FIRE_EVENTABLE_NOTICES_OUT.NO_NOTICES; }
              // SelectedValue stays null when the code matches no item in the bound list, so
              // NO_NOTICES is forced then too.
              if (DeactivationComboBox.SelectedValue == null) { DeactivationComboBox.SelectedValue = FIRE_EVENTABLE_NOTICES_OUT.NO_NOTICES; }
          }
      }

      public ushort ControlZone
      {
          get
          {
              // Index 0 stands for zone 0 whatever item it holds.
              if (ControlZoneComboBox.SelectedIndex == 0)
                  return 0;
              // Other items must be boxed ushort values, or this unboxing cast throws.
              return (ushort)ControlZoneComboBox.SelectedItem;
          }

          set
          {
              // Zero selects the first entry; any other value is looked up as an item.
              if (value == 0)
                  ControlZoneComboBox.SelectedIndex = 0;
              else
                  ControlZoneComboBox.SelectedItem = value;
          }
      }

      public string ActivationCondition
      {
          get
          {
              return (ActivationComboBox.SelectedItem as FireEventableNoticeItemOut).Text;
          }
          set
          {
              try
              {
                  ActivationComboBox.SelectedValue = (FIRE_EVENTABLE_NOTICES_OUT)ZBUSBase.GetCodeByNoticeString(value);
              }
              catch { ActivationComboBox.SelectedValue = FIRE_EVENTABLE_NOTICES_OUT.NO_NOTICES; }
              // Same fallback as the deactivation setter: an unmatched code leaves SelectedValue
              // null.
              if (ActivationComboBox.SelectedValue == null)
              { ActivationComboBox.SelectedValue = FIRE_EVENTABLE_NOTICES_OUT.NO_NOTICES; }
          }
      }

      public string OutputText
      {
          get
          {
              return TextTextBox.Text;
          }
          set
          {
              TextTextBox.Text = value;
          }
      }

      public OutputPage(int output)
      {
          InitializeComponent();
          this.Text = "Выход " + output.ToString();
          // Mouse-wheel events on both combo boxes, the zone box and both spinners all go to the
          // shared MainForm handler.
          this.ActivationComboBox.MouseWheel += new System.Windows.Forms.MouseEventHandler(MainForm.DisableAddresMouseWheel);
          this.DeactivationComboBox.MouseWheel += new System.Windows.Forms.MouseEventHandler(MainForm.DisableAddresMouseWheel);
          this.ControlZoneComboBox.MouseWheel += new System.Windows.Forms.MouseEventHandler(MainForm.DisableAddresMouseWheel);
          this.DurationNumericUpDown.MouseWheel += new System.Windows.Forms.MouseEventHandler(MainForm.DisableAddresMouseWheel);
          this.DelayNumericUpDown.MouseWheel += new System.Windows.Forms.MouseEventHandler(MainForm.DisableAddresMouseWheel);
          var notices = Enum.GetValues(typeof(FIRE_EVENTABLE_NOTICES_OUT));
          List<FireEventableNoticeItemOut> items1 = new List<FireEventableNoticeItemOut>();
          // Each combo box needs its own list: sharing one DataSource would give both a single
          // currency manager, so choosing in one would change the other.
          List<FireEventableNoticeItemOut> items2 = new List<FireEventableNoticeItemOut>();

          for (int i = 0; i < notices.Length; i++)
          {
              items1.Add(new FireEventableNoticeItemOut((FIRE_EVENTABLE_NOTICES_OUT)notices.GetValue(i)));
              items2.Add(new FireEventableNoticeItemOut((FIRE_EVENTABLE_NOTICES_OUT)notices.GetValue(i)));
          }
          items1 = items1.OrderBy(a => a.Text).ToList();
          items2 = items2.OrderBy(a => a.Text).ToList();
          ActivationComboBox.DataSource = items1;
          ActivationComboBox.DisplayMember = "Text";
          ActivationComboBox.ValueMember = "Notice";
          // Setting SelectedValue only works after ValueMember is set, since the match is made on
          // each item's Notice.
          ActivationComboBox.SelectedValue = FIRE_EVENTABLE_NOTICES_OUT.NO_NOTICES;
          DeactivationComboBox.DataSource = items2;
          DeactivationComboBox.DisplayMember = "Text";
          DeactivationComboBox.ValueMember = "Notice";
          DeactivationComboBox.SelectedValue = FIRE_EVENTABLE_NOTICES_OUT.NO_NOTICES;
      }
  }
}
