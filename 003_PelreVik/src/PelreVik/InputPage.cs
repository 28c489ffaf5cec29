/*
 * Builds and reads one device input's settings page in a Windows Forms tab. The settings are
 * control zone, a re-check flag, one or two activation notices, a deactivation notice, a text
 * description, and two numeric threshold values with a dB readout. The constructor chosen fixes
 * the device family for the life of the page: the HOCHIKIDEVICES one leaves isHochikiType true,
 * and the UNITESTDEVICES one clears it and re-lays out the controls. Every notice property
 * switches on that flag and on type or typeU, because the combo boxes are bound either to notice
 * item objects (shown by Text, keyed by Notice) or to KeyValuePair lists keyed by int, so reading
 * SelectedItem needs the matching cast. Notice text is turned into codes by
 * ZBUSBase.GetCodeByNoticeString and built from codes by GetNoticeStringByCode. The combo data
 * sources must be bound in the constructor before any notice property is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using OLCControls;
using ZBUS;
using System.Xml.Serialization;

namespace PelreVik
{
    /// <summary>
    /// Tab page that owns all input controls and converts between them and notice strings, numeric
    /// thresholds and a zone number.
    /// </summary>
    public class InputPage : TabPage
    {

        private System.ComponentModel.IContainer components;
        private Label ControlZoneLabel;
        private ComboBox ControlZoneComboBox;
        private Label ReaskLabel;
        private RadioButton ReaskYesRadioButton;
        private RadioButton ReaskNoRadioButton;
        private Label ActivationLabel;
        private ComboBox ActivationComboBox;
        private ComboBox TypeActivationComboBox;
        private Label ActivationLabel0;
        private ComboBox ActivationComboBox0;
        private ComboBox TypeActivationComboBox0;
        private EditTextKodeByte TextTextBox;
        private Label TextLabel;
        private ComboBox DeactivationComboBox;
        private Label DeactivationLabel;
        private Label TresholdLabel;
        private NumericUpDown Treshold1NumericUpDown;
        private NumericUpDown Treshold2NumericUpDown;
        private Label Treshold1UnitLabel;
        private Label Treshold2UnitLabel;
        private Button AddZoneButton;
        private Label lDbUnits;
        private EditTextKodeByte tbThresholdToDb;

        /// <summary>
        /// Device kind read only while isHochikiType is true; set only by the HOCHIKIDEVICES
        /// constructor.
        /// </summary>
        HOCHIKIDEVICES type;
        /// <summary>
        /// Device kind read only while isHochikiType is false; GetTresholdes and GetTresholdes1
        /// also read it to pick the enum for the fire lists.
        /// </summary>
        UNITESTDEVICES typeU;
        /// <summary>
        /// Starts true and is cleared only by the UNITESTDEVICES constructor, before any list is
        /// built, so every later switch takes the Unitest branch.
        /// </summary>
        private bool isHochikiType = true;

        /// <summary>
        /// Standard component cleanup: releases the designer container when disposing, then lets
        /// TabPage dispose its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout for the base (Hochiki) arrangement. Several controls share screen rows,
        /// for example the dB box with the second threshold box, and the threshold-1 activation row
        /// with the re-check row. The visibility setters and the Unitest constructor decide which
        /// of them shows. Both type selectors start hidden and disabled, and their
        /// SelectedIndexChanged handlers are wired here, so binding them later raises those
        /// handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputPage));
            this.ControlZoneLabel = new System.Windows.Forms.Label();
            this.ControlZoneComboBox = new System.Windows.Forms.ComboBox();
            this.ReaskLabel = new System.Windows.Forms.Label();
            this.ReaskYesRadioButton = new System.Windows.Forms.RadioButton();
            this.ReaskNoRadioButton = new System.Windows.Forms.RadioButton();
            this.ActivationLabel = new System.Windows.Forms.Label();
            this.ActivationComboBox = new System.Windows.Forms.ComboBox();
            this.ActivationLabel0 = new System.Windows.Forms.Label();
            this.ActivationComboBox0 = new System.Windows.Forms.ComboBox();
            this.TypeActivationComboBox0 = new System.Windows.Forms.ComboBox();
            this.TypeActivationComboBox = new System.Windows.Forms.ComboBox();
            this.TextTextBox = new OLCControls.EditTextKodeByte();
            this.TextLabel = new System.Windows.Forms.Label();
            this.DeactivationComboBox = new System.Windows.Forms.ComboBox();
            this.DeactivationLabel = new System.Windows.Forms.Label();
            this.TresholdLabel = new System.Windows.Forms.Label();
            this.Treshold1NumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Treshold2NumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Treshold1UnitLabel = new System.Windows.Forms.Label();
            this.Treshold2UnitLabel = new System.Windows.Forms.Label();
            this.AddZoneButton = new System.Windows.Forms.Button();
            this.lDbUnits = new System.Windows.Forms.Label();
            this.tbThresholdToDb = new OLCControls.EditTextKodeByte();
            ((System.ComponentModel.ISupportInitialize)(this.Treshold1NumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Treshold2NumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // ControlZoneLabel
            // 
            this.ControlZoneLabel.AutoSize = true;
            this.ControlZoneLabel.Location = new System.Drawing.Point(6, 9);
            this.ControlZoneLabel.Name = "ControlZoneLabel";
            this.ControlZoneLabel.Size = new System.Drawing.Size(85, 13);
            this.ControlZoneLabel.TabIndex = 0;
            this.ControlZoneLabel.Text = "Зона контроля:";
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
            // ReaskLabel
            // 
            this.ReaskLabel.AutoSize = true;
            this.ReaskLabel.Location = new System.Drawing.Point(6, 35);
            this.ReaskLabel.Name = "ReaskLabel";
            this.ReaskLabel.Size = new System.Drawing.Size(160, 13);
            this.ReaskLabel.TabIndex = 2;
            this.ReaskLabel.Text = "Перепроверка срабатывания:";
            // 
            // ReaskYesRadioButton
            // 
            this.ReaskYesRadioButton.AutoSize = true;
            this.ReaskYesRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ReaskYesRadioButton.Location = new System.Drawing.Point(178, 33);
            this.ReaskYesRadioButton.Name = "ReaskYesRadioButton";
            this.ReaskYesRadioButton.Size = new System.Drawing.Size(48, 17);
            this.ReaskYesRadioButton.TabIndex = 3;
            this.ReaskYesRadioButton.Text = "Есть";
            this.ReaskYesRadioButton.UseVisualStyleBackColor = true;
            // 
            // ReaskNoRadioButton
            // 
            this.ReaskNoRadioButton.AutoSize = true;
            this.ReaskNoRadioButton.Checked = true;
            this.ReaskNoRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ReaskNoRadioButton.Location = new System.Drawing.Point(232, 33);
            this.ReaskNoRadioButton.Name = "ReaskNoRadioButton";
            this.ReaskNoRadioButton.Size = new System.Drawing.Size(43, 17);
            this.ReaskNoRadioButton.TabIndex = 4;
            this.ReaskNoRadioButton.TabStop = true;
            this.ReaskNoRadioButton.Text = "Нет";
            this.ReaskNoRadioButton.UseVisualStyleBackColor = true;
            // 
            // ActivationLabel
            // 
            this.ActivationLabel.AutoSize = true;
            this.ActivationLabel.Location = new System.Drawing.Point(6, 85);
            this.ActivationLabel.Name = "ActivationLabel";
            this.ActivationLabel.Size = new System.Drawing.Size(166, 13);
            this.ActivationLabel.TabIndex = 10;
            this.ActivationLabel.Text = "Извещение при срабатывании:";
            // 
            // ActivationComboBox
            // 
            this.ActivationComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ActivationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ActivationComboBox.FormattingEnabled = true;
            this.ActivationComboBox.Location = new System.Drawing.Point(178, 82);
            this.ActivationComboBox.Name = "ActivationComboBox";
            this.ActivationComboBox.Size = new System.Drawing.Size(208, 21);
            this.ActivationComboBox.TabIndex = 11;
            // 
            // ActivationLabel0
            // 
            this.ActivationLabel0.AutoSize = true;
            this.ActivationLabel0.Location = new System.Drawing.Point(6, 33);
            this.ActivationLabel0.Name = "ActivationLabel0";
            this.ActivationLabel0.Size = new System.Drawing.Size(219, 13);
            this.ActivationLabel0.TabIndex = 5;
            this.ActivationLabel0.Text = "Извещение при срабатывании в порог 1 :";
            // 
            // ActivationComboBox0
            // 
            this.ActivationComboBox0.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ActivationComboBox0.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ActivationComboBox0.FormattingEnabled = true;
            this.ActivationComboBox0.Location = new System.Drawing.Point(178, 54);
            this.ActivationComboBox0.Name = "ActivationComboBox0";
            this.ActivationComboBox0.Size = new System.Drawing.Size(208, 21);
            this.ActivationComboBox0.TabIndex = 5;
            this.ActivationComboBox0.SelectedIndexChanged += new System.EventHandler(this.ActivationComboBox0_SelectedIndexChanged);
            // 
            // TypeActivationComboBox0
            // 
            this.TypeActivationComboBox0.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TypeActivationComboBox0.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TypeActivationComboBox0.Enabled = false;
            this.TypeActivationComboBox0.FormattingEnabled = true;
            this.TypeActivationComboBox0.Location = new System.Drawing.Point(6, 54);
            this.TypeActivationComboBox0.Name = "TypeActivationComboBox0";
            this.TypeActivationComboBox0.Size = new System.Drawing.Size(110, 21);
            this.TypeActivationComboBox0.TabIndex = 5;
            this.TypeActivationComboBox0.Visible = false;
            this.TypeActivationComboBox0.SelectedIndexChanged += new System.EventHandler(this.TypeActivationComboBox0_SelectedIndexChanged);
            // 
            // TypeActivationComboBox
            // 
            this.TypeActivationComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TypeActivationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TypeActivationComboBox.Enabled = false;
            this.TypeActivationComboBox.FormattingEnabled = true;
            this.TypeActivationComboBox.Location = new System.Drawing.Point(6, 82);
            this.TypeActivationComboBox.Name = "TypeActivationComboBox";
            this.TypeActivationComboBox.Size = new System.Drawing.Size(110, 21);
            this.TypeActivationComboBox.TabIndex = 11;
            this.TypeActivationComboBox.Visible = false;
            this.TypeActivationComboBox.SelectedIndexChanged += new System.EventHandler(this.TypeActivationComboBox_SelectedIndexChanged);
            // 
            // TextTextBox
            // 
            this.TextTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.TextTextBox.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.TextTextBox.Location = new System.Drawing.Point(178, 136);
            this.TextTextBox.MaxLength = 20;
            this.TextTextBox.Name = "TextTextBox";
            this.TextTextBox.Size = new System.Drawing.Size(208, 23);
            this.TextTextBox.TabIndex = 15;
            // 
            // TextLabel
            // 
            this.TextLabel.AutoSize = true;
            this.TextLabel.Location = new System.Drawing.Point(6, 139);
            this.TextLabel.Name = "TextLabel";
            this.TextLabel.Size = new System.Drawing.Size(115, 13);
            this.TextLabel.TabIndex = 14;
            this.TextLabel.Text = "Текстовое описание:";
            // 
            // DeactivationComboBox
            // 
            this.DeactivationComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.DeactivationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DeactivationComboBox.FormattingEnabled = true;
            this.DeactivationComboBox.Location = new System.Drawing.Point(178, 109);
            this.DeactivationComboBox.Name = "DeactivationComboBox";
            this.DeactivationComboBox.Size = new System.Drawing.Size(208, 21);
            this.DeactivationComboBox.TabIndex = 13;
            // 
            // DeactivationLabel
            // 
            this.DeactivationLabel.AutoSize = true;
            this.DeactivationLabel.Location = new System.Drawing.Point(6, 112);
            this.DeactivationLabel.Name = "DeactivationLabel";
            this.DeactivationLabel.Size = new System.Drawing.Size(137, 13);
            this.DeactivationLabel.TabIndex = 12;
            this.DeactivationLabel.Text = "Извещение деактивации:";
            // 
            // TresholdLabel
            // 
            this.TresholdLabel.AutoSize = true;
            this.TresholdLabel.Location = new System.Drawing.Point(6, 58);
            this.TresholdLabel.Name = "TresholdLabel";
            this.TresholdLabel.Size = new System.Drawing.Size(117, 13);
            this.TresholdLabel.TabIndex = 5;
            this.TresholdLabel.Text = "Порог срабатывания:";
            // 
            // Treshold1NumericUpDown
            // 
            this.Treshold1NumericUpDown.DecimalPlaces = 2;
            this.Treshold1NumericUpDown.Location = new System.Drawing.Point(178, 56);
            this.Treshold1NumericUpDown.Name = "Treshold1NumericUpDown";
            this.Treshold1NumericUpDown.Size = new System.Drawing.Size(64, 20);
            this.Treshold1NumericUpDown.TabIndex = 6;
            this.Treshold1NumericUpDown.ValueChanged += new System.EventHandler(this.Treshold1NumericUpDown_ValueChanged);
            // 
            // Treshold2NumericUpDown
            // 
            this.Treshold2NumericUpDown.DecimalPlaces = 2;
            this.Treshold2NumericUpDown.Location = new System.Drawing.Point(280, 56);
            this.Treshold2NumericUpDown.Name = "Treshold2NumericUpDown";
            this.Treshold2NumericUpDown.Size = new System.Drawing.Size(64, 20);
            this.Treshold2NumericUpDown.TabIndex = 8;
            // 
            // Treshold1UnitLabel
            // 
            this.Treshold1UnitLabel.AutoSize = true;
            this.Treshold1UnitLabel.Location = new System.Drawing.Point(248, 58);
            this.Treshold1UnitLabel.Name = "Treshold1UnitLabel";
            this.Treshold1UnitLabel.Size = new System.Drawing.Size(0, 13);
            this.Treshold1UnitLabel.TabIndex = 7;
            // 
            // Treshold2UnitLabel
            // 
            this.Treshold2UnitLabel.AutoSize = true;
            this.Treshold2UnitLabel.Location = new System.Drawing.Point(350, 58);
            this.Treshold2UnitLabel.Name = "Treshold2UnitLabel";
            this.Treshold2UnitLabel.Size = new System.Drawing.Size(0, 13);
            this.Treshold2UnitLabel.TabIndex = 9;
            // 
            // AddZoneButton
            // 
            this.AddZoneButton.BackColor = System.Drawing.SystemColors.Control;
            this.AddZoneButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.AddZoneButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AddZoneButton.Image = ((System.Drawing.Image)(resources.GetObject("AddZoneButton.Image")));
            this.AddZoneButton.Location = new System.Drawing.Point(380, 6);
            this.AddZoneButton.Name = "AddZoneButton";
            this.AddZoneButton.Size = new System.Drawing.Size(21, 21);
            this.AddZoneButton.TabIndex = 25;
            this.AddZoneButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.AddZoneButton.UseVisualStyleBackColor = false;
            // 
            // lDbUnits
            // 
            this.lDbUnits.AutoSize = true;
            this.lDbUnits.Location = new System.Drawing.Point(365, 60);
            this.lDbUnits.Name = "lDbUnits";
            this.lDbUnits.Size = new System.Drawing.Size(33, 13);
            this.lDbUnits.TabIndex = 0;
            this.lDbUnits.Tag = "";
            this.lDbUnits.Text = "дБ/м";
            // 
            // tbThresholdToDb
            // 
            this.tbThresholdToDb.Enabled = false;
            this.tbThresholdToDb.Location = new System.Drawing.Point(300, 56);
            this.tbThresholdToDb.Name = "tbThresholdToDb";
            this.tbThresholdToDb.Size = new System.Drawing.Size(60, 20);
            this.tbThresholdToDb.TabIndex = 0;
            // 
            // InputPage
            // 
            this.Controls.Add(this.Treshold2UnitLabel);
            this.Controls.Add(this.Treshold1UnitLabel);
            this.Controls.Add(this.Treshold2NumericUpDown);
            this.Controls.Add(this.Treshold1NumericUpDown);
            this.Controls.Add(this.TresholdLabel);
            this.Controls.Add(this.DeactivationComboBox);
            this.Controls.Add(this.DeactivationLabel);
            this.Controls.Add(this.TextLabel);
            this.Controls.Add(this.TextTextBox);
            this.Controls.Add(this.ActivationComboBox0);
            this.Controls.Add(this.TypeActivationComboBox0);
            this.Controls.Add(this.ActivationLabel0);
            this.Controls.Add(this.ActivationComboBox);
            this.Controls.Add(this.TypeActivationComboBox);
            this.Controls.Add(this.ActivationLabel);
            this.Controls.Add(this.ReaskNoRadioButton);
            this.Controls.Add(this.ReaskYesRadioButton);
            this.Controls.Add(this.ReaskLabel);
            this.Controls.Add(this.ControlZoneComboBox);
            this.Controls.Add(this.ControlZoneLabel);
            this.Controls.Add(this.AddZoneButton);
            this.Controls.Add(this.tbThresholdToDb);
            this.Controls.Add(this.lDbUnits);
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size(392, 165);
            ((System.ComponentModel.ISupportInitialize)(this.Treshold1NumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Treshold2NumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Write-only switch for the dB display mode. True shows the dB readout and makes threshold
        /// 1 read-only, so its value is displayed rather than typed. Hochiki pages relabel the
        /// threshold caption and always hide the threshold-1 activation row. Unitest pages hide the
        /// caption, tie the threshold and gradient boxes to the value, and always show the
        /// threshold-1 activation row.
        /// </summary>
        public bool ShowDbUnits
        {
            set
            {
                lDbUnits.Visible = value;
                tbThresholdToDb.Visible = value;
                Treshold1NumericUpDown.ReadOnly = value;
                // Branch chosen by the constructor used: only the HOCHIKIDEVICES one leaves this
                // true.
                if (isHochikiType)
                {
                    TresholdLabel.Text = value ? "Чувствительность:" : "Порог срабатывания:";
                    this.ActivationComboBox0.Visible = false;
                    this.ActivationComboBox0.Enabled = false;
                    this.ActivationLabel0.Visible = false;
                }
                else
                {                    
                    // The caption is hidden whatever value is passed, because the Unitest layout
                    // uses the activation labels instead.
                    TresholdLabelVisible = false;
                    TresholdVisible = value;
                    TresholdUnitVisible = value;
                    GradientVisible = value;
                    GradientUnitVisible = value;
                    Treshold1UnitLabel.Visible = value;
                    Treshold1NumericUpDown.Enabled = value;
                    Treshold1NumericUpDown.Visible = value;
                    Treshold2UnitLabel.Visible = value;
                    this.ActivationComboBox0.Visible = true;
                    this.ActivationComboBox0.Enabled = true;
                    this.ActivationLabel0.Visible = true;
                }
            }
        }
        /// <summary>
        /// Write-only switch for the re-check radio row. It also rewrites TresholdLabel, so if both
        /// this and ShowDbUnits are set on a Hochiki page, the caption from the later call stands.
        /// </summary>
        public bool ShowRecalcUnits
        {
            set
            {
                ReaskLabel.Visible = value;
                ReaskYesRadioButton.Enabled = value;
                ReaskNoRadioButton.Enabled = value;
                ReaskYesRadioButton.Visible = value;
                ReaskNoRadioButton.Visible = value;
                TresholdLabel.Text = value ? "Чувствительность:" : "Порог срабатывания:";
            }
        }
        /// <summary>
        /// Pass-through to threshold 1's lower bound. NumericUpDown raises Value to a new Minimum
        /// above it, so set the bounds before ThresholdValue.
        /// </summary>
        public decimal MinimumThreshold
        {
            get { return Treshold1NumericUpDown.Minimum; }
            set { Treshold1NumericUpDown.Minimum = value; }
        }
        /// <summary>
        /// Pass-through to threshold 1's upper bound; set it before ThresholdValue, since the
        /// control rejects values outside Minimum..Maximum.
        /// </summary>
        public decimal MaximumThreshold
        {
            get { return Treshold1NumericUpDown.Maximum; }
            set { Treshold1NumericUpDown.Maximum = value; }
        }
        /// <summary>
        /// Arrow-key and spin step for threshold 1.
        /// </summary>
        public decimal StepThreshold
        {
            get { return Treshold1NumericUpDown.Increment; }
            set { Treshold1NumericUpDown.Increment = value; }
        }
        /// <summary>
        /// Threshold 1 value. Setting it raises ValueChanged, which recomputes the dB text in
        /// tbThresholdToDb.
        /// </summary>
        public decimal ThresholdValue
        {
            get { return Treshold1NumericUpDown.Value; }
            set { Treshold1NumericUpDown.Value = value; }
        }
        /// <summary>
        /// Unit caption shown right of threshold 1; designer leaves it empty.
        /// </summary>
        public string ThresholdUnit
        {
            get { return Treshold1UnitLabel.Text; }
            set { Treshold1UnitLabel.Text = value; }
        }
        /// <summary>
        /// Visibility of the threshold 1 box only; its caption and unit label have their own
        /// properties.
        /// </summary>
        public bool TresholdVisible
        {
            get { return Treshold1NumericUpDown.Visible; }
            set { Treshold1NumericUpDown.Visible = value; }
        }
        public bool TresholdUnitVisible
        {
            get { return Treshold1UnitLabel.Visible; }
            set { Treshold1UnitLabel.Visible = value; }
        }
        public bool TresholdLabelVisible
        {
            get { return TresholdLabel.Visible; }
            set { TresholdLabel.Visible = value; }
        }

        /// <summary>
        /// Gradient accessors mirror the threshold ones but drive Treshold2NumericUpDown, with the
        /// same rule of setting bounds before the value.
        /// </summary>
        public decimal MinimumGradient
        {
            get { return Treshold2NumericUpDown.Minimum; }
            set { Treshold2NumericUpDown.Minimum = value; }
        }
        public decimal MaximumGradient
        {
            get { return Treshold2NumericUpDown.Maximum; }
            set { Treshold2NumericUpDown.Maximum = value; }
        }
        public decimal StepGradient
        {
            get { return Treshold2NumericUpDown.Increment; }
            set { Treshold2NumericUpDown.Increment = value; }
        }
        /// <summary>
        /// Gradient value; unlike threshold 1 it has no change handler, so it feeds no derived
        /// display.
        /// </summary>
        public decimal GradientValue
        {
            get { return Treshold2NumericUpDown.Value; }
            set { Treshold2NumericUpDown.Value = value; }
        }
        public string GradientUnit
        {
            get { return Treshold2UnitLabel.Text; }
            set { Treshold2UnitLabel.Text = value; }
        }
        public bool GradientVisible
        {
            get { return Treshold2NumericUpDown.Visible; }
            set { Treshold2NumericUpDown.Visible = value; }
        }
        public bool GradientUnitVisible
        {
            get { return Treshold2UnitLabel.Visible; }
            set { Treshold2UnitLabel.Visible = value; }
        }
        /// <summary>
        /// Visibility and enabled flags for the threshold-1 activation row; ShowDbUnits and the
        /// Unitest constructor also change these controls directly.
        /// </summary>
        public bool ActivationLabel0Visible
        {
            get { return ActivationLabel0.Visible; }
            set { ActivationLabel0.Visible = value; }
        }
        public bool Activation0Visible
        {
            get { return ActivationComboBox0.Visible; }
            set { ActivationComboBox0.Visible = value; }
        }
        public bool Activation0Enabled
        {
            get { return ActivationComboBox0.Enabled; }
            set { ActivationComboBox0.Enabled = value; }
        }

        /// <summary>
        /// Deactivation row visibility; the Unitest paths also hide this row when its list has one
        /// entry or fewer.
        /// </summary>
        public bool DeactivationLabelVisible
        {
            get { return DeactivationLabel.Visible; }
            set { DeactivationLabel.Visible = value; }
        }
        public bool DeactivationVisible
        {
            get { return DeactivationComboBox.Visible; }
            set { DeactivationComboBox.Visible = value; }
        }

        /// <summary>
        /// Deactivation notice as display text. The getter casts SelectedItem to the item type the
        /// constructor bound for the current device. Only the AMB Hochiki group returns a fixed
        /// placeholder text when nothing is selected or the row is hidden; the other branches need
        /// a selected item.
        /// </summary>
        public string DeactivationCondition
        {

            get
            {
                if (isHochikiType)
                {
                    switch (type)
                    {
                        case HOCHIKIDEVICES.CHQ_MZ:
                        case HOCHIKIDEVICES.CHQ_Z_IS:
                        case HOCHIKIDEVICES.ALG_E:
                        case HOCHIKIDEVICES.ACB_E_ATG_E:
                        case HOCHIKIDEVICES.ACA_E:
                            // Hochiki devices in this group were bound to
                            // FireEventableNoticeItemAMB items, so that cast matches.
                            return DeactivationComboBox.SelectedItem == null || !DeactivationVisible ? "Извещение не задано" : (DeactivationComboBox.SelectedItem as FireEventableNoticeItemAMB).Text;
                        default: return (DeactivationComboBox.SelectedItem as FireEventableNoticeItemIn).Text;
                    }
                }
                else
                {
                    // Tk and Makc_U lists are KeyValuePair<int,string> from GetDTresholdes, so the
                    // text is the pair's Value. Other Unitest devices were bound to
                    // FireEventableNoticeItemIn.
                    switch (typeU)
                    {
                        case UNITESTDEVICES.A16_Tk_3: 
                        case UNITESTDEVICES.A16_Tk: 
                        case UNITESTDEVICES.Makc_U: 
                            return ((KeyValuePair<int, string>)DeactivationComboBox.SelectedItem).Value;
                        default: return (DeactivationComboBox.SelectedItem as FireEventableNoticeItemIn).Text;
                    }
                }
            }
            // Setter maps the text to a code and selects it. The cast must match the bound
            // ValueMember type, so the value compares equal to the list keys. Each branch falls
            // back to the no-notice entry both when the lookup throws and when the code is not in
            // the list, which leaves SelectedValue null.
            set
            {
                if (isHochikiType)
                {
                    switch (type)
                    {
                        case HOCHIKIDEVICES.CHQ_MZ:
                        case HOCHIKIDEVICES.CHQ_Z_IS:
                        case HOCHIKIDEVICES.ALG_E:
                        case HOCHIKIDEVICES.ACB_E_ATG_E:
                        case HOCHIKIDEVICES.ACA_E:
                            try
                            {
                                DeactivationComboBox.SelectedValue = (FIRE_EVENTABLE_NOTICES_AMB)ZBUSBase.GetCodeByNoticeString(value);
                            }
                            catch
                            {
                                DeactivationComboBox.SelectedValue = FIRE_EVENTABLE_NOTICES_AMB.NO_NOTICES;
                            }
                            if (DeactivationComboBox.SelectedValue == null)
                                DeactivationComboBox.SelectedValue = FIRE_EVENTABLE_NOTICES_AMB.NO_NOTICES;
                            break;
                        default:
                            try
                            {
                                DeactivationComboBox.SelectedValue = (FIRE_EVENTABLE_NOTICES_IN)ZBUSBase.GetCodeByNoticeString(value);
                            }
                            catch
                            {
                                DeactivationComboBox.SelectedValue = FIRE_EVENTABLE_NOTICES_IN.NO_NOTICES;
                            }
                            if (DeactivationComboBox.SelectedValue == null)
                                DeactivationComboBox.SelectedValue = FIRE_EVENTABLE_NOTICES_IN.NO_NOTICES;
                            break;
                    }
                }
                else
                {
                    switch (typeU)
                    {
                        case UNITESTDEVICES.A16_Tk_3:
                        case UNITESTDEVICES.A16_Tk:
                        case UNITESTDEVICES.Makc_U:
                            try
                            {
                                // The list keys here are plain ints, so the code is boxed as int
                                // rather than as an enum.
                                DeactivationComboBox.SelectedValue = (int)ZBUSBase.GetCodeByNoticeString(value);
                            }
                            catch
                            {
                                DeactivationComboBox.SelectedValue = (int)INF_EVENTABLE_NOTICES_AMB.NO_NOTICES;
                            }
                            if (DeactivationComboBox.SelectedValue == null)
                                DeactivationComboBox.SelectedValue = (int)INF_EVENTABLE_NOTICES_AMB.NO_NOTICES;
                            break;
                        default:
                            try
                            {
                                DeactivationComboBox.SelectedValue = (FIRE_EVENTABLE_NOTICES_IN)ZBUSBase.GetCodeByNoticeString(value);
                            }
                            catch
                            {
                                DeactivationComboBox.SelectedValue = FIRE_EVENTABLE_NOTICES_IN.NO_NOTICES;
                            }
                            if (DeactivationComboBox.SelectedValue == null)
                                DeactivationComboBox.SelectedValue = FIRE_EVENTABLE_NOTICES_IN.NO_NOTICES;
                            break;

                    }
                }
            }
        }
        /// <summary>
        /// Free text description; the box limits input to 20 characters.
        /// </summary>
        public string InputText
        {
            get { return TextTextBox.Text; }
            set { TextTextBox.Text = value; }
        }
        /// <summary>
        /// Threshold-1 activation notice for Unitest pages. All Unitest branches read the
        /// KeyValuePair text. Hochiki pages never bind this combo, so the getter returns an empty
        /// string and the setter does nothing.
        /// </summary>
        public string ActivationCondition0
        {
            get 
			{
                if (!isHochikiType)
                {
                    switch (typeU)
                    {
                        case UNITESTDEVICES.Ip101: 
                        case UNITESTDEVICES.A16_Ipr: 
                        case UNITESTDEVICES.Ip212: 
                        case UNITESTDEVICES.Ip435: 
                            KeyValuePair<int, string> selected0 = (KeyValuePair<int, string>)ActivationComboBox0.SelectedItem;
                            return selected0.Value;
                        case UNITESTDEVICES.A16_Tk_3: 
                        case UNITESTDEVICES.A16_Tk: 
                        case UNITESTDEVICES.Makc_U:
                            return ((KeyValuePair<int, string>)ActivationComboBox0.SelectedItem).Value;
                        default: return ((KeyValuePair<int, string>)ActivationComboBox0.SelectedItem).Value;
                    }
                }
                else
                {
                    return "";
                }
                
			}
            // Ip and default devices fall back to key 0 when the text lookup throws.
            set
			{ 
				if (!isHochikiType)
				{
                    switch (typeU)
                    {
                        case UNITESTDEVICES.Ip101: 
                        case UNITESTDEVICES.A16_Ipr: 
                        case UNITESTDEVICES.Ip212: 
                        case UNITESTDEVICES.Ip435: 
                            try
                            {
                                ActivationComboBox0.SelectedValue = (int)ZBUSBase.GetCodeByNoticeString(value);
                            }
                            catch
                            {
                                ActivationComboBox0.SelectedValue = 0;
                            }
                            break;

                        // No try block on this path, so an exception from GetCodeByNoticeString
                        // reaches the caller.
                        case UNITESTDEVICES.A16_Tk_3: 
                        case UNITESTDEVICES.A16_Tk: 
                        case UNITESTDEVICES.Makc_U:
                            ActivationComboBox0.SelectedValue = (int)ZBUSBase.GetCodeByNoticeString(value);
                            break;

                        default: 
                            try
                            {
                                ActivationComboBox0.SelectedValue = (int)ZBUSBase.GetCodeByNoticeString(value);
                            }
                            catch
                            {
                                ActivationComboBox0.SelectedValue = 0;
                            }
                            break;
                    }
				}
			}
        }
        /// <summary>
        /// Main activation notice as display text. The cast follows the constructor's binding:
        /// Hochiki item objects for the AMB group, FireEventableNoticeItemIn for other Hochiki
        /// devices, and KeyValuePair&lt;int,string&gt; for all Unitest devices.
        /// </summary>
        public string ActivationCondition
        {
            get 
			{
                if (isHochikiType)
                {
                    switch (type)
                    {
                        case HOCHIKIDEVICES.CHQ_MZ:
                        case HOCHIKIDEVICES.CHQ_Z_IS:
                        case HOCHIKIDEVICES.ALG_E:
                        case HOCHIKIDEVICES.ACB_E_ATG_E:
                        case HOCHIKIDEVICES.ACA_E:
                            return (ActivationComboBox.SelectedItem as FireEventableNoticeItemHochiki).Text;
                        default: return (ActivationComboBox.SelectedItem as FireEventableNoticeItemIn).Text;
                    }
                }
                else
                {
                    switch(typeU)
                    {
                        case UNITESTDEVICES.Ip101: 
                        case UNITESTDEVICES.A16_Ipr: 
                        case UNITESTDEVICES.Ip212: 
                        case UNITESTDEVICES.Ip435: 
                            KeyValuePair<int, string> selected = (KeyValuePair<int, string>)ActivationComboBox.SelectedItem;
                            return selected.Value;
                        case UNITESTDEVICES.A16_Tk_3: 
                        case UNITESTDEVICES.A16_Tk: 
                        case UNITESTDEVICES.Makc_U:
                            return ((KeyValuePair<int, string>)ActivationComboBox.SelectedItem).Value;
                        default: return ((KeyValuePair<int, string>)ActivationComboBox.SelectedItem).Value;
                    }
                }
                
			}
            // Selects the notice whose code matches the text. Fallbacks differ by branch: FIRE_1
            // for the AMB Hochiki group, NO_NOTICES for other Hochiki devices, 242 for the Ip
            // devices and 0 for the Unitest default. Tk and Makc_U have no fallback and let
            // exceptions propagate.
            set
			{ 
				if (isHochikiType)
				{
					switch(type)
					{
						case HOCHIKIDEVICES.CHQ_MZ: 
						case HOCHIKIDEVICES.CHQ_Z_IS:
						case HOCHIKIDEVICES.ALG_E:
						case HOCHIKIDEVICES.ACB_E_ATG_E:
						case HOCHIKIDEVICES.ACA_E:
                            try
                            {
                                // Cast to the Hochiki enum because ValueMember "Notice" on those
                                // items holds that enum type.
                                ActivationComboBox.SelectedValue = (FIRE_EVENTABLE_NOTICES_HOCHIKI)ZBUSBase.GetCodeByNoticeString(value);
                            }
                            catch
                            {
                                ActivationComboBox.SelectedValue = FIRE_EVENTABLE_NOTICES_HOCHIKI.FIRE_1;
                            }
							if (ActivationComboBox.SelectedValue == null)
                                ActivationComboBox.SelectedValue = FIRE_EVENTABLE_NOTICES_HOCHIKI.FIRE_1;
							break;
						default:
							try
							{
								ActivationComboBox.SelectedValue = (FIRE_EVENTABLE_NOTICES_IN)ZBUSBase.GetCodeByNoticeString(value);
							}
							catch
							{
								ActivationComboBox.SelectedValue = FIRE_EVENTABLE_NOTICES_IN.NO_NOTICES;
							}
							if (ActivationComboBox.SelectedValue == null)
								ActivationComboBox.SelectedValue = FIRE_EVENTABLE_NOTICES_IN.NO_NOTICES;
							break;
					}
				}
				else
				{
					switch(typeU)
					{
						case UNITESTDEVICES.Ip101:
						case UNITESTDEVICES.A16_Ipr:
						case UNITESTDEVICES.Ip212:
						case UNITESTDEVICES.Ip435:
							try
							{
								ActivationComboBox.SelectedValue = (int)ZBUSBase.GetCodeByNoticeString(value);
							}
							catch
							{
                                ActivationComboBox.SelectedValue = 242;
                            }
                            // Covers a code that parses but is absent from the list, which leaves
                            // SelectedValue null.
                            if(ActivationComboBox.SelectedValue == null)
                                ActivationComboBox.SelectedValue = 242;
							break;
						case UNITESTDEVICES.A16_Tk_3:  
						case UNITESTDEVICES.A16_Tk: 
						case UNITESTDEVICES.Makc_U:         
							ActivationComboBox.SelectedValue = (int)ZBUSBase.GetCodeByNoticeString(value);
							break;

						default:
							try
							{
								ActivationComboBox.SelectedValue = (int)ZBUSBase.GetCodeByNoticeString(value);
							}
							catch
							{
								ActivationComboBox.SelectedValue = 0;
							}
							if (ActivationComboBox.SelectedValue == null)
								ActivationComboBox.SelectedValue = 0;
							break;
					}
				}
			}
        }
        /// <summary>
        /// Zone number from the combo. Index 0, or no selection (-1), both give zone 0. Otherwise
        /// the selected item is unboxed as ushort, so the list's items must be boxed ushort values.
        /// </summary>
        public ushort ControlZone
        {
            get
            {
                return ControlZoneComboBox.SelectedIndex <= 0 ? (ushort)(0) : (ushort)ControlZoneComboBox.SelectedItem;
            }
            // ushort cannot be negative, so this test is true only for 0, which selects the first
            // entry.
            set
            {
                if (value <= 0)
                    ControlZoneComboBox.SelectedIndex = 0;
                else
                    ControlZoneComboBox.SelectedItem = value;
            }
        }
        /// <summary>
        /// Chosen notice family for the main activation row: false is information and true is fire,
        /// per GetTypesFiltr. The setter selects that family, rebuilds the row from GetTresholdes
        /// and selects the entry with key 0.
        /// </summary>
        public bool TypeActivation
        {
            get { return ((KeyValuePair<bool, string>)TypeActivationComboBox.SelectedItem).Key; }
            set
            {
                // If this changes the selection, the combo's SelectedIndexChanged handler runs and
                // calls back into this setter. The second call finds the value already selected,
                // so the recursion stops after one extra rebuild.
                TypeActivationComboBox.SelectedValue = value;
                List<KeyValuePair<int, string>> addposs = GetTresholdes(value);

                ActivationComboBox.DataSource = addposs;
                ActivationComboBox.SelectedItem = addposs.Find(x => x.Key == 0);
            }
        }
        /// <summary>
        /// Same as TypeActivation but for the threshold-1 row, whose list comes from
        /// GetTresholdes1.
        /// </summary>
        public bool TypeActivation0
        {
            get { return ((KeyValuePair<bool, string>)TypeActivationComboBox0.SelectedItem).Key; }
            set
            {
                TypeActivationComboBox0.SelectedValue = value;
                List<KeyValuePair<int, string>> addposs = GetTresholdes1(value);
                ActivationComboBox0.DataSource = addposs;
                ActivationComboBox0.SelectedItem = addposs.Find(x => x.Key == 0);
            }
        }
        /// <summary>
        /// True whenever the No button is unchecked; the setter writes both buttons so the pair
        /// never disagrees.
        /// </summary>
        public bool DoReask
        {
            get
            {
                return ReaskNoRadioButton.Checked ? false : true;
            }
            set
            {
                ReaskNoRadioButton.Checked = !value;
                ReaskYesRadioButton.Checked = value;
            }
        }

        /// <summary>
        /// Hochiki page. InitializeComponent must run first because every later step touches its
        /// controls. Any exception is logged and the page is left partly set up rather than failing
        /// construction.
        /// </summary>
        public InputPage(int input, HOCHIKIDEVICES _type)
        {
            InitializeComponent();
            type = _type;

            try
            {
                // Wheel events on these editable controls go to MainForm.DisableAddresMouseWheel.
                Treshold1NumericUpDown.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
                Treshold2NumericUpDown.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
                ActivationComboBox.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
                DeactivationComboBox.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
                ControlZoneComboBox.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);

                // Tab caption is the fixed prefix plus the input number, for example input 3 gives
                // the prefix followed by "3".
                Text = "Вход " + input.ToString();
                Array values;
                switch (type)
                {
                    case HOCHIKIDEVICES.CHQ_MZ:
                    case HOCHIKIDEVICES.CHQ_Z_IS:
                    case HOCHIKIDEVICES.ALG_E:
                    case HOCHIKIDEVICES.ACB_E_ATG_E:
                    case HOCHIKIDEVICES.ACA_E:
                        // This group uses two enums: Hochiki fire notices for activation and AMB
                        // notices for deactivation.
                        values = Enum.GetValues(typeof(FIRE_EVENTABLE_NOTICES_HOCHIKI));
                        Array valuesD = Enum.GetValues(typeof(FIRE_EVENTABLE_NOTICES_AMB));

                        List<FireEventableNoticeItemHochiki> notices = new List<FireEventableNoticeItemHochiki>();
                        List<FireEventableNoticeItemAMB> Dnotices = new List<FireEventableNoticeItemAMB>();
                        for (int i = 0; i < values.Length; i++)
                        {
                            notices.Add(new FireEventableNoticeItemHochiki((FIRE_EVENTABLE_NOTICES_HOCHIKI)values.GetValue(i)));
                        }
                        for (int i = 0; i < valuesD.Length; i++)
                        {
                            Dnotices.Add(new FireEventableNoticeItemAMB((FIRE_EVENTABLE_NOTICES_AMB)valuesD.GetValue(i)));
                        }
                        // Both lists are sorted alphabetically by display text, so the enum order
                        // does not show in the UI.
                        notices = notices.OrderBy(item => item.Text).ToList();
                        Dnotices = Dnotices.OrderBy(item => item.Text).ToList();

                        // DataSource, then DisplayMember and ValueMember, and only then
                        // SelectedValue, since selecting by value needs ValueMember in place.
                        ActivationComboBox.DataSource = notices;
                        ActivationComboBox.DisplayMember = "Text";
                        ActivationComboBox.ValueMember = "Notice";
                        ActivationComboBox.SelectedValue = FIRE_EVENTABLE_NOTICES_HOCHIKI.FIRE_1;

                        DeactivationComboBox.DataSource = Dnotices;
                        DeactivationComboBox.DisplayMember = "Text";
                        DeactivationComboBox.ValueMember = "Notice";
                        DeactivationComboBox.SelectedValue = FIRE_EVENTABLE_NOTICES_AMB.NO_NOTICES;
                        break;
                    default:
                        values = Enum.GetValues(typeof(FIRE_EVENTABLE_NOTICES_IN));
                        // Two separate lists with equal content: binding both combos to one list
                        // object would share its position in the binding context and link the two
                        // selections.
                        List<FireEventableNoticeItemIn> noticesIn = new List<FireEventableNoticeItemIn>();
                        List<FireEventableNoticeItemIn> noticesInD = new List<FireEventableNoticeItemIn>();
                        for (int i = 0; i < values.Length; i++)
                        {
                            noticesIn.Add(new FireEventableNoticeItemIn((FIRE_EVENTABLE_NOTICES_IN)values.GetValue(i)));
                            noticesInD.Add(new FireEventableNoticeItemIn((FIRE_EVENTABLE_NOTICES_IN)values.GetValue(i)));
                        }
                        noticesIn = noticesIn.OrderBy(item => item.Text).ToList();
                        noticesInD = noticesInD.OrderBy(item => item.Text).ToList();

                        ActivationComboBox.DataSource = noticesIn;
                        ActivationComboBox.DisplayMember = "Text";
                        ActivationComboBox.ValueMember = "Notice";
                        ActivationComboBox.SelectedValue = FIRE_EVENTABLE_NOTICES_IN.NO_NOTICES;

                        DeactivationComboBox.DataSource = noticesInD;
                        DeactivationComboBox.DisplayMember = "Text";
                        DeactivationComboBox.ValueMember = "Notice";
                        DeactivationComboBox.SelectedValue = FIRE_EVENTABLE_NOTICES_IN.NO_NOTICES;
                        break;
                }
            }
            catch (Exception e)
            {
                PelreVikMain.AddUserLogEntry(e.ToString());
            }
        }
        /// <summary>
        /// Unitest page. It first moves the lower rows down by about 30 pixels to fit the
        /// threshold-1 activation row, then sets typeU and clears isHochikiType before any list is
        /// built, because the list builders read typeU.
        /// </summary>
        public InputPage(int input, UNITESTDEVICES _type)
        {
            InitializeComponent();
            ActivationLabel.Size = new Size(219, 13);

            ActivationLabel.Text = "Извещение при срабатывании  порога 2:";
            ActivationLabel0.Text = "Извещение при срабатывании порога 1:";
            ActivationComboBox.Location = new Point(178, 112);
            TypeActivationComboBox.Location = new Point(6, 112);
            DeactivationLabel.Location = new Point(6, 142);
            DeactivationComboBox.Location = new Point(178, 139);
            TextLabel.Location = new Point(6, 179);
            TextTextBox.Location = new Point(178, 176);
            typeU = _type;
            isHochikiType = false;
            try
            {
                Treshold1NumericUpDown.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
                Treshold2NumericUpDown.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
                ActivationComboBox.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
                ActivationComboBox0.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
                DeactivationComboBox.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
                ControlZoneComboBox.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);

                Text = "Вход " + input.ToString();
                Array values;
                List<KeyValuePair<int, string>> DDeactivations;
                List<FireEventableNoticeItemIn> notices;
                int i;
                // First switch binds the two activation rows; the second switch below binds the
                // deactivation row.
                switch (typeU)
                {
                    case UNITESTDEVICES.Ip101:
                    case UNITESTDEVICES.A16_Ipr:
                    case UNITESTDEVICES.Ip212:
                    case UNITESTDEVICES.Ip435:
                        // Ip devices: threshold-1 row from GetTresholdes, main row from
                        // GetTresholdes1, both with fire families. The deactivation row is hidden
                        // and disabled.
                        ActivationComboBox0.DataSource = GetTresholdes(true);
                        ActivationComboBox0.DisplayMember = "Value";
                        ActivationComboBox0.ValueMember = "Key";
                        ActivationComboBox0.SelectedValue = 0;

                        ActivationComboBox.DataSource = GetTresholdes1(true);
                        ActivationComboBox.DisplayMember = "Value";
                        ActivationComboBox.ValueMember = "Key";
                        ActivationComboBox.SelectedValue = 0;
                        DeactivationLabel.Visible = false;
                        this.DeactivationComboBox.Enabled = false;
                        this.DeactivationComboBox.Visible = false;
                        // A16_Ipr and Ip101 use a single activation row, so row 0 is hidden and
                        // the main label loses its threshold number.
                        if (_type == UNITESTDEVICES.A16_Ipr || _type == UNITESTDEVICES.Ip101)
                        {
                            this.Activation0Enabled = false;
                            this.ActivationComboBox0.Enabled = false;
                            this.ActivationComboBox0.Visible = false;
                            this.ActivationLabel.Text = "Извещение при срабатывании:";
                        }
                        break;

                    case UNITESTDEVICES.A16_Tk_3:
                    case UNITESTDEVICES.A16_Tk:
                    case UNITESTDEVICES.Makc_U:
                        // Tk and Makc_U get the information/fire selectors. Each selector gets its
                        // own list from GetTypesFiltr, so the two selections stay independent.
                        this.TypeActivationComboBox.Enabled = true;
                        this.TypeActivationComboBox0.Enabled = true;
                        TypeActivationComboBox.ValueMember = "Key";
                        TypeActivationComboBox.DisplayMember = "Value";
                        // Binding the selector can raise its SelectedIndexChanged handler, which
                        // rebuilds activation lists; the explicit bindings further down replace
                        // whatever those handlers built.
                        TypeActivationComboBox.DataSource = GetTypesFiltr();
                        this.TypeActivationComboBox0.Visible = true;
                        this.TypeActivationComboBox.Visible = false;

                        TypeActivationComboBox0.ValueMember = "Key";
                        TypeActivationComboBox0.DisplayMember = "Value";
                        TypeActivationComboBox0.DataSource = GetTypesFiltr();


                        // Makc_U is fixed to the information family with both selectors hidden and
                        // disabled. The other two devices start on the fire family, with only the
                        // threshold-1 selector left usable.
                        if (_type == UNITESTDEVICES.Makc_U)
                        {
                            this.TypeActivationComboBox.SelectedValue = false;
                            this.TypeActivationComboBox0.SelectedValue = false;
                            this.TypeActivationComboBox0.Visible = false;
                            this.TypeActivationComboBox0.Enabled = false;
                            this.TypeActivationComboBox.Visible = false;
                            this.TypeActivationComboBox.Enabled = false;
                        }
                        else
                        {
                            this.TypeActivationComboBox.SelectedValue = true;
                            this.TypeActivationComboBox0.SelectedValue = true;   
                            this.TypeActivationComboBox.Enabled = false;
                        }

                        // Both rows are rebound with TypeVar true here regardless of the selector
                        // values set just above.
                        ActivationComboBox0.DataSource = GetTresholdes1(true);
                        ActivationComboBox0.DisplayMember = "Value";
                        ActivationComboBox0.ValueMember = "Key";
                        ActivationComboBox0.SelectedValue = 0;

                        ActivationComboBox.DataSource = GetTresholdes(true);
                        ActivationComboBox.DisplayMember = "Value";
                        ActivationComboBox.ValueMember = "Key";
                        ActivationComboBox.SelectedValue = 0;
                        switch (_type)
                        {
                            // These two devices get a longer deactivation caption, so the label
                            // stops auto-sizing and becomes two lines high (26 px).
                            case UNITESTDEVICES.A16_Tk:
                            case UNITESTDEVICES.Makc_U:
                                this.DeactivationLabel.AutoSize = false;
                                this.DeactivationLabel.Size = new System.Drawing.Size(137, 26);
                                this.DeactivationLabel.Text = "Извещение при переходе в норму:";
                                break;
                        }
                        if (_type == UNITESTDEVICES.Makc_U)
                        {
                            this.ActivationLabel.Text = "Извещение при срабатывании порога 2:";
                            this.ActivationLabel0.Text = "Извещение при срабатывании порога 1:";
                        }
                        break;
                    // Any other Unitest device uses the same builders as the Ip path but with the
                    // rows swapped: row 0 from GetTresholdes and the main row from GetTresholdes1.
                    default:
                        values = Enum.GetValues(typeof(FIRE_EVENTABLE_NOTICES_IN));
                        ActivationComboBox0.DataSource = GetTresholdes(true);
                        ActivationComboBox0.DisplayMember = "Value";
                        ActivationComboBox0.ValueMember = "Key";
                        ActivationComboBox0.SelectedValue = 0;
                        ActivationComboBox.DataSource = GetTresholdes1(true);
                        ActivationComboBox.DisplayMember = "Value";
                        ActivationComboBox.ValueMember = "Key";
                        ActivationComboBox.SelectedValue = 0;
                        break;
                }
                switch (_type)
                {
                    case UNITESTDEVICES.A16_Tk:
                    case UNITESTDEVICES.Makc_U:
                    case UNITESTDEVICES.A16_Tk_3:
                        // TypeVar false keeps every INF_EVENTABLE_NOTICES_AMB code. With one entry
                        // or fewer there is nothing to choose, so the row is hidden.
                        DDeactivations = GetDTresholdes(false);
                        DeactivationComboBox.DataSource = DDeactivations;
                        DeactivationComboBox.DisplayMember = "Value";
                        DeactivationComboBox.ValueMember = "Key";
                        DeactivationComboBox.SelectedValue = (int)INF_EVENTABLE_NOTICES_AMB.NO_NOTICES;
                        if (DDeactivations.Count <= 1)
                        {
                            this.DeactivationComboBox.Visible = false;
                            this.DeactivationLabelVisible = false;
                        }
                        break;
                    // Other Unitest devices use the notice item objects for deactivation. This
                    // matches the FireEventableNoticeItemIn cast in DeactivationCondition and
                    // keeps that getter working even where the row is hidden.
                    default:
                        values = Enum.GetValues(typeof(FIRE_EVENTABLE_NOTICES_IN));
                        notices = new List<FireEventableNoticeItemIn>();
                        for (i = 0; i < values.Length; i++)
                        {
                            notices.Add(new FireEventableNoticeItemIn((FIRE_EVENTABLE_NOTICES_IN)values.GetValue(i)));
                        }
                        notices = notices.OrderBy(item => item.Text).ToList();
                        DeactivationComboBox.DataSource = notices;
                        DeactivationComboBox.DisplayMember = "Text";
                        DeactivationComboBox.ValueMember = "Notice";
                        DeactivationComboBox.SelectedValue = FIRE_EVENTABLE_NOTICES_IN.NO_NOTICES;
                        break;
                }


            }
            catch (Exception e)
            {
                PelreVikMain.AddUserLogEntry(e.ToString());
            }
        }

        /// <summary>
        /// Shows threshold 1, read as a percentage, in dB: 10·log10(1/(1 − v/100)). For v = 50 the
        /// ratio is 2, log10 gives 0.30103, and the box shows 3.0103; v = 0 gives 0.0000. At 100
        /// the ratio is infinite and above 100 the logarithm is NaN. Double math throws for
        /// neither, so the formatted special value is shown. The number format follows the current
        /// culture's decimal separator.
        /// </summary>
        private void Treshold1NumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                double dbValue = 10 * Math.Log10(1.0 / (1.0 - (double)((double)this.Treshold1NumericUpDown.Value / 100)));
                this.tbThresholdToDb.Text = dbValue.ToString("0.0000");

            }
            catch { }
        }


        /// <summary>
        /// Threshold-1 type selector changed. It rebuilds row 0 from GetTresholdes1 and the
        /// deactivation list from GetDTresholdes for the chosen family, selecting key 0 in both. It
        /// then pushes the same family into the main selector, whose own handler rebuilds the main
        /// row and disables that selector again. So one choice here drives both activation rows.
        /// </summary>
        public void TypeActivationComboBox0_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Unboxing SelectedItem requires a selected entry; the selector is only bound to the
            // two-entry GetTypesFiltr list.
            bool addpos = ((KeyValuePair<bool, string>)TypeActivationComboBox0.SelectedItem).Key;
            List<KeyValuePair<int, string>> addposs = this.GetTresholdes1(addpos);
            List<KeyValuePair<int, string>> addposD = this.GetDTresholdes(addpos);
            ActivationComboBox0.DataSource = addposs;
            ActivationComboBox0.SelectedItem = addposs.Find(x => x.Key == 0);
            DeactivationComboBox.DataSource = addposD;
            DeactivationComboBox.SelectedItem = addposD.Find(x => x.Key == 0);
            TypeActivationComboBox.Enabled = true;
            TypeActivationComboBox.SelectedValue = addpos;
            // Repeats the row-0 rebuild through the property; the selector already holds addpos,
            // so its handler is not raised again.
            this.TypeActivation0 = addpos;
            // For the fire family GetDTresholdes keeps only code 0, which leaves at most one entry
            // and hides the row. The information family keeps all codes, so the row shows when
            // there are two or more.
            if (addposD.Count <= 1)
            {
                this.DeactivationComboBox.Visible = false;
                this.DeactivationLabelVisible = false;
            }
            else
            {
                this.DeactivationComboBox.Visible = true;
                this.DeactivationLabelVisible = true;
            }
        }
        /// <summary>
        /// Main type selector changed: rebuilds the main activation row for the chosen family, then
        /// disables the selector, so only the threshold-1 selector or code can change it
        /// afterwards.
        /// </summary>
        public void TypeActivationComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool addpos = ((KeyValuePair<bool, string>)TypeActivationComboBox.SelectedItem).Key;
            List<KeyValuePair<int, string>> addposs = this.GetTresholdes(addpos);
            ActivationComboBox.DataSource = addposs;
            ActivationComboBox.SelectedItem = addposs.Find(x => x.Key == 0);
            TypeActivationComboBox.Enabled = false;

            this.TypeActivation = addpos;
        }
        private void ActivationComboBox0_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The two notice families as (flag, caption) pairs, false then true. A new list on each
        /// call so each selector binds its own list.
        /// </summary>
        public List<KeyValuePair<bool, string>> GetTypesFiltr()
        {
            List<KeyValuePair<bool, string>> res = new List<KeyValuePair<bool, string>>()
                                                {
                                                        new KeyValuePair<bool,string>(false,"Информационный"),
                                                        new KeyValuePair<bool,string>(true,"Пожарный")
                                                };
            return res;
        }

        /// <summary>
        /// Builds (code, text) pairs for a notice family. False always uses
        /// INF_EVENTABLE_NOTICES_AMB. True picks a fire enum by device: Ip435 and Ip212 share one,
        /// Ip101 has its own, and the rest use FIRE_EVENTABLE_NOTICES_UNITEST1. Result is sorted by
        /// text.
        /// </summary>
        public List<KeyValuePair<int, string>> GetTresholdes(bool TypeVar)
        {
            List<KeyValuePair<int, string>> res = new List<KeyValuePair<int, string>>();
            Array values = Enum.GetValues(typeof(INF_EVENTABLE_NOTICES_AMB));
            if (TypeVar)
                switch (typeU)
                {
                    case UNITESTDEVICES.Ip435:
                    case UNITESTDEVICES.Ip212:
                        values = Enum.GetValues(typeof(FIRE_EVENTABLE_NOTICES_UNITEST_F1));
                        break;
                    case UNITESTDEVICES.Ip101:
                        values = Enum.GetValues(typeof(FIRE_EVENTABLE_NOTICES_UNITEST_ONE_F3));
                        break;
                    default:
                        values = Enum.GetValues(typeof(FIRE_EVENTABLE_NOTICES_UNITEST1));
                        break;
                }

            for (int i = 0; i < values.Length; i++)
            {
                // Unboxes each enum value straight to int, which relies on the enums having int as
                // their underlying type.
                int val = (int)values.GetValue(i);
                // Text comes from the shared NOTICES numbering, so each family's codes must match
                // NOTICES values for the labels to be right.
                res.Add(new KeyValuePair<int, string>(val, ZBUSBase.GetNoticeStringByCode((NOTICES)val)));
            }
            res = res.OrderBy(x => x.Value).ToList();
            return res;
        }

        /// <summary>
        /// Same as GetTresholdes except that with TypeVar true all three Ip devices, Ip101, Ip435
        /// and Ip212, use the Ip101 fire enum.
        /// </summary>
        public List<KeyValuePair<int, string>> GetTresholdes1(bool TypeVar)
        {
            List<KeyValuePair<int, string>> res = new List<KeyValuePair<int, string>>();
            Array values = Enum.GetValues(typeof(INF_EVENTABLE_NOTICES_AMB));
            if (TypeVar)
                switch (typeU)
                {
                    case UNITESTDEVICES.Ip101:
                    case UNITESTDEVICES.Ip435:
                    case UNITESTDEVICES.Ip212:
                        values = Enum.GetValues(typeof(FIRE_EVENTABLE_NOTICES_UNITEST_ONE_F3));
                        break;
                    default:
                        values = Enum.GetValues(typeof(FIRE_EVENTABLE_NOTICES_UNITEST1));
                        break;
                }

            for (int i = 0; i < values.Length; i++)
            {
                int val = (int)values.GetValue(i);
                res.Add(new KeyValuePair<int, string>(val, ZBUSBase.GetNoticeStringByCode((NOTICES)val)));
            }
            res = res.OrderBy(x => x.Value).ToList();
            return res;
        }

        /// <summary>
        /// Deactivation choices, always taken from INF_EVENTABLE_NOTICES_AMB. True keeps only code
        /// 0; false keeps every code. Sorted by text like the other builders.
        /// </summary>
        public List<KeyValuePair<int, string>> GetDTresholdes(bool TypeVar)
        {
            List<KeyValuePair<int, string>> res = new List<KeyValuePair<int, string>>();
            Array values = Enum.GetValues(TypeVar ? typeof(INF_EVENTABLE_NOTICES_AMB) : typeof(INF_EVENTABLE_NOTICES_AMB));


            for (int i = 0; i < values.Length; i++)
            {
                int val = (int)values.GetValue(i);
                // For example, with TypeVar true and codes 0, 5 and 7, only (0, text of 0) is
                // added, giving a one-entry list that callers treat as nothing to choose.
                if ((TypeVar && val == 0) || !TypeVar)
                    res.Add(new KeyValuePair<int, string>(val, ZBUSBase.GetNoticeStringByCode((NOTICES)val)));
            }
            res = res.OrderBy(x => x.Value).ToList();
            return res;
        }
    }
}
