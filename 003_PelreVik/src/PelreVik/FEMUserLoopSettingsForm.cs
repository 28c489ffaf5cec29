/*
 * Dialog for choosing which notices a user loop raises on open circuit, on threshold 1 and on
 * threshold 2, with the loop marked as either fire or informational. The caller sets SL8_typ and
 * the SL8*Event properties, shows the form, and reads the properties back after DialogResult.OK.
 * The constructor builds one item list per combo and loop type. The Shown handler sets the binding
 * members, syncs the two check boxes to SL8_typ and calls UpdateData, which uses
 * ChangeComboListTypIO to bind the fire or informational lists and select the stored values.
 * Switching the type resets the stored notices to defaults and rebinds; OK copies the combo
 * selections back into the fields.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace PelreVik
{
    /// <summary>
    /// Представляет конфигурационную форму для задания уведомлений для пользовательского шлейфа
    /// </summary>
    public class FEMUserLoopSettingsForm : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label OpenCircuitLabel;
        private System.Windows.Forms.Label Threshold1Label;
        private System.Windows.Forms.ComboBox OpenCircuitComboBox;
        private System.Windows.Forms.ComboBox Threshold1ComboBox;
        private System.Windows.Forms.ComboBox Threshold2ComboBox;
        private System.Windows.Forms.ComboBox ShortCircuitComboBox;
        private System.Windows.Forms.Label Threshold2Label;
        private System.Windows.Forms.Label ShortCircuitLabel;
        /// <summary>
        /// Используемые освобождением ресурсов.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released on an explicit Dispose; the base call runs in
            // both cases so the form's own handle and controls are freed.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PelreVik.FEMUserLoopSettingsForm));
            this.OpenCircuitLabel = new System.Windows.Forms.Label();
            this.Threshold1Label = new System.Windows.Forms.Label();
            this.OpenCircuitComboBox = new System.Windows.Forms.ComboBox();
            this.Threshold1ComboBox = new System.Windows.Forms.ComboBox();
            this.Threshold2ComboBox = new System.Windows.Forms.ComboBox();
            this.ShortCircuitComboBox = new System.Windows.Forms.ComboBox();
            this.Threshold2Label = new System.Windows.Forms.Label();
            this.ShortCircuitLabel = new System.Windows.Forms.Label();
            this.OKBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // OpenCircuitLabel
            // 
            this.OpenCircuitLabel.AutoSize = true;
            this.OpenCircuitLabel.Location = new System.Drawing.Point(12, 51);
            this.OpenCircuitLabel.Name = "OpenCircuitLabel";
            this.OpenCircuitLabel.Size = new System.Drawing.Size(96, 13);
            this.OpenCircuitLabel.TabIndex = 0;
            this.OpenCircuitLabel.Text = "Переход в норму:";
            // 
            // Threshold1Label
            // 
            this.Threshold1Label.AutoSize = true;
            this.Threshold1Label.Location = new System.Drawing.Point(12, 78);
            this.Threshold1Label.Name = "Threshold1Label";
            this.Threshold1Label.Size = new System.Drawing.Size(137, 13);
            this.Threshold1Label.TabIndex = 1;
            this.Threshold1Label.Text = "Извещение при пороге 1:";
            // 
            // OpenCircuitComboBox
            // 
            this.OpenCircuitComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.OpenCircuitComboBox.FormattingEnabled = true;
            this.OpenCircuitComboBox.Location = new System.Drawing.Point(155, 48);
            this.OpenCircuitComboBox.MaxDropDownItems = 16;
            this.OpenCircuitComboBox.Name = "OpenCircuitComboBox";
            this.OpenCircuitComboBox.Size = new System.Drawing.Size(214, 21);
            this.OpenCircuitComboBox.TabIndex = 2;
            // 
            // Threshold1ComboBox
            // 
            this.Threshold1ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Threshold1ComboBox.FormattingEnabled = true;
            this.Threshold1ComboBox.Location = new System.Drawing.Point(155, 75);
            this.Threshold1ComboBox.MaxDropDownItems = 16;
            this.Threshold1ComboBox.Name = "Threshold1ComboBox";
            this.Threshold1ComboBox.Size = new System.Drawing.Size(214, 21);
            this.Threshold1ComboBox.TabIndex = 3;
            // 
            // Threshold2ComboBox
            // 
            this.Threshold2ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Threshold2ComboBox.FormattingEnabled = true;
            this.Threshold2ComboBox.Location = new System.Drawing.Point(155, 102);
            this.Threshold2ComboBox.MaxDropDownItems = 16;
            this.Threshold2ComboBox.Name = "Threshold2ComboBox";
            this.Threshold2ComboBox.Size = new System.Drawing.Size(214, 21);
            this.Threshold2ComboBox.TabIndex = 4;
            // 
            // ShortCircuitComboBox
            // 
            this.ShortCircuitComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ShortCircuitComboBox.Enabled = false;
            this.ShortCircuitComboBox.FormattingEnabled = true;
            this.ShortCircuitComboBox.Location = new System.Drawing.Point(155, 129);
            this.ShortCircuitComboBox.MaxDropDownItems = 16;
            this.ShortCircuitComboBox.Name = "ShortCircuitComboBox";
            this.ShortCircuitComboBox.Size = new System.Drawing.Size(214, 21);
            this.ShortCircuitComboBox.TabIndex = 5;
            this.ShortCircuitComboBox.TabStop = false;
            this.ShortCircuitComboBox.Visible = false;
            // 
            // Threshold2Label
            // 
            this.Threshold2Label.AutoSize = true;
            this.Threshold2Label.Location = new System.Drawing.Point(12, 105);
            this.Threshold2Label.Name = "Threshold2Label";
            this.Threshold2Label.Size = new System.Drawing.Size(137, 13);
            this.Threshold2Label.TabIndex = 6;
            this.Threshold2Label.Text = "Извещение при пороге 2:";
            // 
            // ShortCircuitLabel
            // 
            this.ShortCircuitLabel.AutoSize = true;
            this.ShortCircuitLabel.Enabled = false;
            this.ShortCircuitLabel.Location = new System.Drawing.Point(12, 132);
            this.ShortCircuitLabel.Name = "ShortCircuitLabel";
            this.ShortCircuitLabel.Size = new System.Drawing.Size(107, 13);
            this.ShortCircuitLabel.TabIndex = 7;
            this.ShortCircuitLabel.Text = "Извещение при КЗ:";
            this.ShortCircuitLabel.Visible = false;
            // 
            // OKBtn
            // 
            this.OKBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.OKBtn.Location = new System.Drawing.Point(213, 156);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new System.Drawing.Size(75, 23);
            this.OKBtn.TabIndex = 8;
            this.OKBtn.Text = "OK";
            this.OKBtn.UseVisualStyleBackColor = true;
            this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CancelBtn.Location = new System.Drawing.Point(294, 156);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 23);
            this.CancelBtn.TabIndex = 9;
            this.CancelBtn.Text = "Отмена";
            this.CancelBtn.UseVisualStyleBackColor = true;
            // 
            // checkBox2
            // 
            this.checkBox2.AutoSize = true;
            this.checkBox2.Location = new System.Drawing.Point(201, 12);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(118, 17);
            this.checkBox2.TabIndex = 11;
            this.checkBox2.Text = "Информационный";
            this.checkBox2.UseVisualStyleBackColor = true;
            this.checkBox2.CheckedChanged += new System.EventHandler(this.checkBox2_CheckedChanged);
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(69, 12);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(80, 17);
            this.checkBox1.TabIndex = 10;
            this.checkBox1.Text = "Пожарный";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // FEMUserLoopSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(381, 191);
            this.Controls.Add(this.checkBox2);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.OKBtn);
            this.Controls.Add(this.ShortCircuitLabel);
            this.Controls.Add(this.Threshold2Label);
            this.Controls.Add(this.ShortCircuitComboBox);
            this.Controls.Add(this.Threshold2ComboBox);
            this.Controls.Add(this.Threshold1ComboBox);
            this.Controls.Add(this.OpenCircuitComboBox);
            this.Controls.Add(this.Threshold1Label);
            this.Controls.Add(this.OpenCircuitLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FEMUserLoopSettingsForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Пользовательский шлейф";
            this.Shown += new System.EventHandler(this.FEMUserLoopSettingsForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Button OKBtn;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.CheckBox checkBox1;
        /// <summary>
        /// Backing fields for the chosen notices. The caller writes them before showing the form;
        /// the check box handlers overwrite them with defaults, ChangeComboListTypIO resets them to
        /// NO_NOTICES when a value cannot be selected, and OKBtn_Click writes the final selections.
        /// </summary>
        private ZBUS.NOTICES sl8OpenCircuitEvent;
        private ZBUS.NOTICES sl8Threshold1Event;
        private ZBUS.NOTICES sl8Threshold2Event;
        private ZBUS.NOTICES sl8ShortCircuitEvent;
        /// <summary>
        /// True while the first check box (fire) is the checked one, false for the second
        /// (informational); ChangeComboListTypIO uses it to choose which list set is bound.
        /// </summary>
        private bool sl8_typ;

        /// <summary>
        /// Возвращает или задает событие СПС при обрыве ШС
        /// </summary>
        public ZBUS.NOTICES SL8OpenCircuitEvent
        {
            get { return sl8OpenCircuitEvent; }
            set { sl8OpenCircuitEvent = value; }
        }

        /// <summary>
        /// Возвращает или задает событие СПС при достижении первого порога
        /// </summary>
        public ZBUS.NOTICES SL8Threshold1Event
        {
            get { return sl8Threshold1Event; }
            set { sl8Threshold1Event = value; }
        }

        /// <summary>
        /// Возвращает или задает событие СПС при достижении второго порога
        /// </summary>
        public ZBUS.NOTICES SL8Threshold2Event
        {
            get { return sl8Threshold2Event; }
            set { sl8Threshold2Event = value; }
        }

        /// <summary>
        /// Возвращает или задает событие СПС при КЗ
        /// </summary>
        public ZBUS.NOTICES SL8ShortCircuitEvent
        {
            get { return sl8ShortCircuitEvent; }
            set { sl8ShortCircuitEvent = value; }
        }

        /// <summary>
        /// Must be set before the form is shown: the Shown handler reads it to check the matching
        /// box, and it decides which lists the three combos are bound to.
        /// </summary>
        public bool SL8_typ
        {
            get { return sl8_typ; }
            set { sl8_typ = value; }
        }

        public FEMUserLoopSettingsForm()
        {
            InitializeComponent();

            checkBox1.Enabled = true;
            checkBox2.Enabled = true;
            // Each combo and loop type gets its own list with its own item objects, so sorting or
            // binding one list does not reorder another.
            OpenCircuitNoticeSourceF = new List<NORMEventableNoticeItemMaptSh8>();
            OpenCircuitNoticeSourceI = new List<NORMEventableNoticeItemMaptSh8>();
            Threshold1NoticeSourceF = new List<FireEventableNoticeItemMaptSh8>();
            Threshold2NoticeSourceF = new List<FireEventableNoticeItemMaptSh8>();
            Threshold1NoticeSourceI = new List<InfEventableNoticeItemMaptSh8>();
            Threshold2NoticeSourceI = new List<InfEventableNoticeItemMaptSh8>();
            ShortCircuitNoticeSource = new List<FireEventableNoticeItemIn>();
            // The short-circuit list holds every value of FIRE_EVENTABLE_NOTICES_IN, in the order
            // Enum.GetValues returns them (ascending by value).
            Array FireEventableNoticeValuesIn = Enum.GetValues(typeof(ZBUS.FIRE_EVENTABLE_NOTICES_IN));
            for (int i = 0; i < FireEventableNoticeValuesIn.Length; i++)
            {
                ShortCircuitNoticeSource.Add(new FireEventableNoticeItemIn((ZBUS.FIRE_EVENTABLE_NOTICES_IN)FireEventableNoticeValuesIn.GetValue(i)));
            }

            var NormEventableNoticeValuesF = Enum.GetValues(typeof(ZBUS.NORM_EVENTABLE_NOTICES_MaptSh8));
            // In informational mode the open-circuit combo offers exactly these five fixed
            // entries.
            OpenCircuitNoticeSourceI.Add(new NORMEventableNoticeItemMaptSh8(ZBUS.NORM_EVENTABLE_NOTICES_MaptSh8.NO_NOTICES));
            OpenCircuitNoticeSourceI.Add(new NORMEventableNoticeItemMaptSh8(ZBUS.NORM_EVENTABLE_NOTICES_MaptSh8.EVENT_INPUT_INACTIVE));
            OpenCircuitNoticeSourceI.Add(new NORMEventableNoticeItemMaptSh8(ZBUS.NORM_EVENTABLE_NOTICES_MaptSh8.EVENT_OUTPUT_INACTIVE));
            OpenCircuitNoticeSourceI.Add(new NORMEventableNoticeItemMaptSh8(ZBUS.NORM_EVENTABLE_NOTICES_MaptSh8.EVENT_VALVE_CLOSED));
            OpenCircuitNoticeSourceI.Add(new NORMEventableNoticeItemMaptSh8(ZBUS.NORM_EVENTABLE_NOTICES_MaptSh8.EVENT_VALVE_OPENED));

            // In fire mode the open-circuit combo has a single entry, so the only possible
            // selection is no notice.
            OpenCircuitNoticeSourceF.Add(new NORMEventableNoticeItemMaptSh8(ZBUS.NORM_EVENTABLE_NOTICES_MaptSh8.NO_NOTICES));

            var FireEventableNoticeValuesF = Enum.GetValues(typeof(ZBUS.FIRE_EVENTABLE_NOTICES_MaptSh8));
            // Both fire threshold lists get every FIRE_EVENTABLE_NOTICES_MaptSh8 value; the order
            // is changed later by sorting on Text.
            for (int i = 0; i < FireEventableNoticeValuesF.Length; i++)
            {
                Threshold1NoticeSourceF.Add(new FireEventableNoticeItemMaptSh8((ZBUS.FIRE_EVENTABLE_NOTICES_MaptSh8)FireEventableNoticeValuesF.GetValue(i)));
                Threshold2NoticeSourceF.Add(new FireEventableNoticeItemMaptSh8((ZBUS.FIRE_EVENTABLE_NOTICES_MaptSh8)FireEventableNoticeValuesF.GetValue(i)));
            }
            var InfEventableNoticeValuesI = Enum.GetValues(typeof(ZBUS.INF_EVENTABLE_NOTICES_MaptSh8));
            // Values are walked in ascending numeric order. EVENT_VALVE_CLOSED is skipped here and
            // appended after the loop, so it appears once. The loop stops right after adding
            // EVENT_EQUIPMENT_CONFIRM, so any higher values are left out unless they are among the
            // six appended below.
            for (int i = 0; i < InfEventableNoticeValuesI.Length; i++)
            {
                if ((ZBUS.INF_EVENTABLE_NOTICES_MaptSh8)InfEventableNoticeValuesI.GetValue(i) != ZBUS.INF_EVENTABLE_NOTICES_MaptSh8.EVENT_VALVE_CLOSED)
                {
                    Threshold1NoticeSourceI.Add(new InfEventableNoticeItemMaptSh8((ZBUS.INF_EVENTABLE_NOTICES_MaptSh8)InfEventableNoticeValuesI.GetValue(i)));
                    Threshold2NoticeSourceI.Add(new InfEventableNoticeItemMaptSh8((ZBUS.INF_EVENTABLE_NOTICES_MaptSh8)InfEventableNoticeValuesI.GetValue(i)));
                }

                // The check runs after the add, so EVENT_EQUIPMENT_CONFIRM itself is still
                // included before the loop ends.
                if ((ZBUS.INF_EVENTABLE_NOTICES_MaptSh8)InfEventableNoticeValuesI.GetValue(i) == ZBUS.INF_EVENTABLE_NOTICES_MaptSh8.EVENT_EQUIPMENT_CONFIRM)
                {
                    break;
                }
            }

            // These six entries are added after the loop to both informational threshold lists;
            // their final position comes from the sort in ChangeComboListTypIO, not from this
            // order.
            Threshold1NoticeSourceI.Add(new InfEventableNoticeItemMaptSh8(ZBUS.INF_EVENTABLE_NOTICES_MaptSh8.EVENT_VALVE_CLOSED));
            Threshold1NoticeSourceI.Add(new InfEventableNoticeItemMaptSh8(ZBUS.INF_EVENTABLE_NOTICES_MaptSh8.EVENT_VALVE_NOT_CLOSED));
            Threshold1NoticeSourceI.Add(new InfEventableNoticeItemMaptSh8(ZBUS.INF_EVENTABLE_NOTICES_MaptSh8.EVENT_VALVE_OPENED));
            Threshold1NoticeSourceI.Add(new InfEventableNoticeItemMaptSh8(ZBUS.INF_EVENTABLE_NOTICES_MaptSh8.EVENT_EXTINGUISH_DONE));
            Threshold1NoticeSourceI.Add(new InfEventableNoticeItemMaptSh8(ZBUS.INF_EVENTABLE_NOTICES_MaptSh8.EVENT_EXTINGUISH_FAIL));
            Threshold1NoticeSourceI.Add(new InfEventableNoticeItemMaptSh8(ZBUS.INF_EVENTABLE_NOTICES_MaptSh8.EVENT_START_COMMAND));

            Threshold2NoticeSourceI.Add(new InfEventableNoticeItemMaptSh8(ZBUS.INF_EVENTABLE_NOTICES_MaptSh8.EVENT_VALVE_CLOSED));
            Threshold2NoticeSourceI.Add(new InfEventableNoticeItemMaptSh8(ZBUS.INF_EVENTABLE_NOTICES_MaptSh8.EVENT_VALVE_NOT_CLOSED));
            Threshold2NoticeSourceI.Add(new InfEventableNoticeItemMaptSh8(ZBUS.INF_EVENTABLE_NOTICES_MaptSh8.EVENT_VALVE_OPENED));
            Threshold2NoticeSourceI.Add(new InfEventableNoticeItemMaptSh8(ZBUS.INF_EVENTABLE_NOTICES_MaptSh8.EVENT_EXTINGUISH_DONE));
            Threshold2NoticeSourceI.Add(new InfEventableNoticeItemMaptSh8(ZBUS.INF_EVENTABLE_NOTICES_MaptSh8.EVENT_EXTINGUISH_FAIL));
            Threshold2NoticeSourceI.Add(new InfEventableNoticeItemMaptSh8(ZBUS.INF_EVENTABLE_NOTICES_MaptSh8.EVENT_START_COMMAND));

            // All four combos get the same wheel handler from MainForm.
            OpenCircuitComboBox.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            Threshold1ComboBox.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            Threshold2ComboBox.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            ShortCircuitComboBox.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);

            PelreVikMain.AddUserLogEntry("FEMUserLoopSettingsForm: создание");
        }

        /// <summary>
        /// Reads the selection from each combo and casts it to ZBUS.NOTICES. This relies on
        /// ChangeComboListTypIO and UpdateData having left a non-null SelectedValue in every combo,
        /// including the hidden short-circuit one.
        /// </summary>
        private void OKBtn_Click(object sender, EventArgs e)
        {
            sl8OpenCircuitEvent = (ZBUS.NOTICES)OpenCircuitComboBox.SelectedValue;
            sl8Threshold1Event = (ZBUS.NOTICES)Threshold1ComboBox.SelectedValue;
            sl8Threshold2Event = (ZBUS.NOTICES)Threshold2ComboBox.SelectedValue;
            sl8ShortCircuitEvent = (ZBUS.NOTICES)ShortCircuitComboBox.SelectedValue;
            // Setting DialogResult closes a modal dialog, so the fields above must be assigned
            // first for the caller to read them.
            this.DialogResult = DialogResult.OK;

            PelreVikMain.AddUserLogEntry("FEMUserLoopSettingsForm: данные сохранены");
        }

        /// <summary>
        /// Источник уведомлений об обрыве ШС (пожарн.)
        /// </summary>
        private List<NORMEventableNoticeItemMaptSh8> OpenCircuitNoticeSourceF;

        /// <summary>
        /// Источник уведомлений о достижении первого порога (пожарн.)
        /// </summary>
        private List<FireEventableNoticeItemMaptSh8> Threshold1NoticeSourceF;

        /// <summary>
        /// Источник уведомлений о достижении второго порога (пожарн.)
        /// </summary>
        private List<FireEventableNoticeItemMaptSh8> Threshold2NoticeSourceF;

        /// <summary>
        /// Источник уведомлений об обрыве ШС (информаци.)
        /// </summary>
        private List<NORMEventableNoticeItemMaptSh8> OpenCircuitNoticeSourceI;

        /// <summary>
        /// Источник уведомлений о достижении первого порога (информаци.)
        /// </summary>
        private List<InfEventableNoticeItemMaptSh8> Threshold1NoticeSourceI;

        /// <summary>
        /// Источник уведомлений о достижении второго порога (информаци.)
        /// </summary>
        private List<InfEventableNoticeItemMaptSh8> Threshold2NoticeSourceI;


        /// <summary>
        /// Источник уведомлений о КЗ
        /// </summary>
        private List<FireEventableNoticeItemIn> ShortCircuitNoticeSource;

        /// <summary>
        /// Binding is done here, not in the constructor, so that SL8_typ and the event properties
        /// the caller set after construction are already in place.
        /// </summary>
        private void FEMUserLoopSettingsForm_Shown(object sender, EventArgs e)
        {
            // Whatever short-circuit notice the caller passed in is replaced by NO_NOTICES; the
            // short-circuit combo is hidden and disabled, so this value is what OK returns.
            if (SL8ShortCircuitEvent != ZBUS.NOTICES.NO_NOTICES)
            {
                SL8ShortCircuitEvent = ZBUS.NOTICES.NO_NOTICES;
            }

            // The items expose Text for display and Notice as the value. The data sources of these
            // three combos are assigned later in ChangeComboListTypIO, while the short-circuit
            // source is bound here directly.
            OpenCircuitComboBox.DisplayMember = "Text";
            OpenCircuitComboBox.ValueMember = "Notice";


            Threshold1ComboBox.DisplayMember = "Text";
            Threshold1ComboBox.ValueMember = "Notice";


            Threshold2ComboBox.DisplayMember = "Text";
            Threshold2ComboBox.ValueMember = "Notice";

            ShortCircuitComboBox.DataSource = ShortCircuitNoticeSource;
            ShortCircuitComboBox.DisplayMember = "Text";
            ShortCircuitComboBox.ValueMember = "Notice";

            // Setting the boxes raises their CheckedChanged handlers. Those handlers apply
            // defaults only when sl8_typ differs from the box being checked, and here it already
            // matches, so the caller's values survive. For example, with sl8_typ true, checking
            // checkBox1 finds sl8_typ already true and changes nothing.
            if (sl8_typ == true)
            {
                checkBox1.Checked = true;
                checkBox2.Checked = false;
            }
            else
            {
                checkBox1.Checked = false;
                checkBox2.Checked = true;
            }
            // Runs after the check boxes are synced so that the lists bound match sl8_typ and the
            // caller's stored notices get selected.
            UpdateData();

        }

        /// <summary>
        /// The two boxes act as one exclusive choice: each handler sets the other box to the
        /// opposite state. The other handler then assigns a value that is already set, which raises
        /// no further event, so the cascade stops after one step. The guard on sl8_typ makes only a
        /// real change of type reset the notices.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                checkBox2.Checked = !checkBox1.Checked;
                if ((sl8_typ == false) && (checkBox1.Checked == true))
                {
                    // When the loop type switches to fire, thresholds default to FIRE_1 and FIRE_2
                    // and open circuit to no notice. ChangeComboListTypIO then rebinds the fire
                    // lists and selects these defaults.
                    sl8_typ = true;

                    //Установка дефолтных значений
                    sl8Threshold1Event = ZBUS.NOTICES.FIRE_1;
                    sl8Threshold2Event = ZBUS.NOTICES.FIRE_2;
                    sl8OpenCircuitEvent = ZBUS.NOTICES.NO_NOTICES;

                    //Обновить поля в зависимости от выбранного признака
                    ChangeComboListTypIO();
                }
            }
            catch (Exception err)
            {
                PelreVikMain.AddException(err);
            }
        }

        /// <summary>
        /// Mirror of checkBox1_CheckedChanged. Unchecking checkBox1 checks this box and lands here,
        /// which switches to informational and sets all three notices to no notice before
        /// rebinding.
        /// </summary>
        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                checkBox1.Checked = !checkBox2.Checked;
                if ((sl8_typ == true) && (checkBox2.Checked == true))
                {
                    sl8_typ = false;

                    //Установка дефолтных значений
                    sl8Threshold1Event = ZBUS.NOTICES.NO_NOTICES;
                    sl8Threshold2Event = ZBUS.NOTICES.NO_NOTICES;
                    sl8OpenCircuitEvent = ZBUS.NOTICES.NO_NOTICES;

                    //Обновить поля в зависимости от выбранного признака
                    ChangeComboListTypIO();
                }
            }
            catch (Exception err)
            {
                PelreVikMain.AddException(err);

            }
        }


        /// <summary>
        /// Ordinal comparison orders items by the character codes of Text, not by culture rules;
        /// the same applies to InfComparison.
        /// </summary>
        private static Comparison<FireEventableNoticeItemMaptSh8> FireComparison =
            (x1, x2) => String.CompareOrdinal(x1.Text, x2.Text);

        private static Comparison<InfEventableNoticeItemMaptSh8> InfComparison =
            (x1, x2) => String.CompareOrdinal(x1.Text, x2.Text);


        /// <summary>
        /// Binds the lists that match sl8_typ to the three combos, then tries to select the stored
        /// notices. Any notice that cannot be selected, because the cast throws or the value is not
        /// in the list, falls back to NO_NOTICES in both the combo and the stored property.
        /// </summary>
        private void ChangeComboListTypIO()
        {
            try
            {
                if (sl8_typ == true)
                {

                    //Изменение списка уведомлений в зависимости от типа шлейфа пожарный или информационный
                    OpenCircuitComboBox.DataSource = OpenCircuitNoticeSourceF;
                    // The lists are sorted in place before binding; they are reused on every call,
                    // so repeated sorting leaves the same order.
                    Threshold1NoticeSourceF.Sort(FireComparison);
                    Threshold1ComboBox.DataSource = Threshold1NoticeSourceF;
                    Threshold2NoticeSourceF.Sort(FireComparison);
                    Threshold2ComboBox.DataSource = Threshold2NoticeSourceF;



                    //Изменение SelectedValue в зависимости от ранее выбранного значения
                    try
                    {
                        // The stored ZBUS.NOTICES is cast to the list's own enum type, which keeps
                        // the underlying number. The match with an item's Notice therefore depends
                        // on the two enums agreeing numerically.
                        OpenCircuitComboBox.SelectedValue = (ZBUS.NORM_EVENTABLE_NOTICES_MaptSh8)SL8OpenCircuitEvent;
                    }
                    catch
                    {
                        // Any exception during selection resets both the combo and the stored
                        // value to no notice, so the combo keeps a selection.
                        OpenCircuitComboBox.SelectedValue = ZBUS.NORM_EVENTABLE_NOTICES_MaptSh8.NO_NOTICES;
                        SL8OpenCircuitEvent = ZBUS.NOTICES.NO_NOTICES;
                    }
                    try
                    {
                        Threshold1ComboBox.SelectedValue = (ZBUS.FIRE_EVENTABLE_NOTICES_MaptSh8)SL8Threshold1Event;
                    }
                    catch
                    {
                        Threshold1ComboBox.SelectedValue = ZBUS.FIRE_EVENTABLE_NOTICES_MaptSh8.NO_NOTICES;
                        SL8Threshold1Event = ZBUS.NOTICES.NO_NOTICES;
                    }
                    try
                    {
                        Threshold2ComboBox.SelectedValue = (ZBUS.FIRE_EVENTABLE_NOTICES_MaptSh8)SL8Threshold2Event;
                    }
                    catch
                    {
                        Threshold2ComboBox.SelectedValue = ZBUS.FIRE_EVENTABLE_NOTICES_MaptSh8.NO_NOTICES;
                        SL8Threshold2Event = ZBUS.NOTICES.NO_NOTICES;
                    }
                    // A value that is not in the list can leave the combo with nothing selected,
                    // so SelectedValue reads null without any exception; the same fallback is
                    // applied here. For example, a stored notice that is not among the fire
                    // threshold items ends up as NO_NOTICES.
                    if (Threshold1ComboBox.SelectedValue == null)
                    {
                        Threshold1ComboBox.SelectedValue = ZBUS.FIRE_EVENTABLE_NOTICES_MaptSh8.NO_NOTICES;
                        SL8Threshold1Event = ZBUS.NOTICES.NO_NOTICES;
                    }
                    if (Threshold2ComboBox.SelectedValue == null)
                    {
                        Threshold2ComboBox.SelectedValue = ZBUS.FIRE_EVENTABLE_NOTICES_MaptSh8.NO_NOTICES;
                        SL8Threshold2Event = ZBUS.NOTICES.NO_NOTICES;
                    }
                    if (OpenCircuitComboBox.SelectedValue == null)
                    {
                        OpenCircuitComboBox.SelectedValue = ZBUS.NORM_EVENTABLE_NOTICES_MaptSh8.NO_NOTICES;
                        SL8OpenCircuitEvent = ZBUS.NOTICES.NO_NOTICES;
                    }
                }
                else
                {
                    //Изменение списка уведомлений в зависимости от типа шлейфа пожарный или информационный
                    OpenCircuitComboBox.DataSource = OpenCircuitNoticeSourceI;
                    // Informational branch: same steps as the fire branch, but with the
                    // informational lists, InfComparison, and casts to
                    // INF_EVENTABLE_NOTICES_MaptSh8.
                    Threshold1NoticeSourceI.Sort(InfComparison);
                    Threshold1ComboBox.DataSource = Threshold1NoticeSourceI;
                    Threshold2NoticeSourceI.Sort(InfComparison);
                    Threshold2ComboBox.DataSource = Threshold2NoticeSourceI;


                    //Изменение SelectedValue в зависимости от ранее выбранного значения
                    try
                    {
                        // The open-circuit enum type is the same in both branches; only the bound
                        // list differs (five entries here, one in fire mode).
                        OpenCircuitComboBox.SelectedValue = (ZBUS.NORM_EVENTABLE_NOTICES_MaptSh8)SL8OpenCircuitEvent;
                    }
                    catch
                    {
                        OpenCircuitComboBox.SelectedValue = ZBUS.NORM_EVENTABLE_NOTICES_MaptSh8.NO_NOTICES;
                        SL8OpenCircuitEvent = ZBUS.NOTICES.NO_NOTICES;
                    }
                    try
                    {
                        Threshold1ComboBox.SelectedValue = (ZBUS.INF_EVENTABLE_NOTICES_MaptSh8)SL8Threshold1Event;
                    }
                    catch
                    {
                        Threshold1ComboBox.SelectedValue = ZBUS.INF_EVENTABLE_NOTICES_MaptSh8.NO_NOTICES;
                        SL8Threshold1Event = ZBUS.NOTICES.NO_NOTICES;
                    }
                    try
                    {
                        Threshold2ComboBox.SelectedValue = (ZBUS.INF_EVENTABLE_NOTICES_MaptSh8)SL8Threshold2Event;
                    }
                    catch
                    {
                        Threshold2ComboBox.SelectedValue = ZBUS.INF_EVENTABLE_NOTICES_MaptSh8.NO_NOTICES;
                        SL8Threshold2Event = ZBUS.NOTICES.NO_NOTICES;
                    }
                    // Same null fallback as in the fire branch. This keeps OKBtn_Click from
                    // reading a null SelectedValue from these combos.
                    if (Threshold1ComboBox.SelectedValue == null)
                    {
                        Threshold1ComboBox.SelectedValue = ZBUS.INF_EVENTABLE_NOTICES_MaptSh8.NO_NOTICES;
                        SL8Threshold1Event = ZBUS.NOTICES.NO_NOTICES;
                    }
                    if (Threshold2ComboBox.SelectedValue == null)
                    {
                        Threshold2ComboBox.SelectedValue = ZBUS.INF_EVENTABLE_NOTICES_MaptSh8.NO_NOTICES;
                        SL8Threshold2Event = ZBUS.NOTICES.NO_NOTICES;
                    }
                    if (OpenCircuitComboBox.SelectedValue == null)
                    {
                        OpenCircuitComboBox.SelectedValue = ZBUS.NORM_EVENTABLE_NOTICES_MaptSh8.NO_NOTICES;
                        SL8OpenCircuitEvent = ZBUS.NOTICES.NO_NOTICES;
                    }
                }
            }
            catch (Exception err)
            {
                PelreVikMain.AddException(err);
            }
        }

        
        /// <summary>
        /// Relies on the Shown handler having already bound the short-circuit list and set the
        /// value and display members, since only the other three combos are bound inside
        /// ChangeComboListTypIO.
        /// </summary>
        public void UpdateData()
        {
            ChangeComboListTypIO();
            // After the Shown handler this value is always NO_NOTICES, cast to the short-circuit
            // enum so it matches the Notice values in ShortCircuitNoticeSource.
            ShortCircuitComboBox.SelectedValue = (ZBUS.FIRE_EVENTABLE_NOTICES_IN)SL8ShortCircuitEvent;
        }


    }
}
