/*
 * Dialog for choosing which notice each of four loop conditions raises: open circuit, threshold 1,
 * threshold 2 and short circuit. The constructor fills four drop-down lists with every
 * FIRE_EVENTABLE_NOTICES_IN value and preselects defaults. A caller then assigns the SL8
 * properties to show the current settings, shows the dialog, and reads the properties back once it
 * returns OK. OKBtn_Click copies the four selections into the backing fields and closes the
 * dialog. The Cancel button leaves the fields unchanged.
 */
using System;
using System.Windows.Forms;

namespace PelreVik
{
    public partial class FEMUserLoopSettingsOldForm : Form
    {
        /// <summary>
        /// Backing fields for the chosen notices. Each holds the enum's zero value until its setter
        /// or OKBtn_Click assigns it.
        /// </summary>
        ZBUS.NOTICES sl8OpenCircuitEvent;
        ZBUS.NOTICES sl8Threshold1Event;
        ZBUS.NOTICES sl8Threshold2Event;
        ZBUS.NOTICES sl8ShortCircuitEvent;

        /// <summary>
        /// The setter stores the notice and selects the matching combo item, casting NOTICES to
        /// FIRE_EVENTABLE_NOTICES_IN by numeric value. The getter returns the stored field, so
        /// picking another combo item has no effect until OK is pressed.
        /// </summary>
        public ZBUS.NOTICES SL8OpenCircuitEvent
        {
            set
            {
                sl8OpenCircuitEvent = value;
                OpenCircuitComboBox.SelectedValue = (ZBUS.FIRE_EVENTABLE_NOTICES_IN)value;
            }
            get
            {
                return sl8OpenCircuitEvent;
            }
        }

        /// <summary>
        /// Same pattern as SL8OpenCircuitEvent, for threshold 1.
        /// </summary>
        public ZBUS.NOTICES SL8Threshold1Event
        {
            set
            {
                sl8Threshold1Event = value;
                Threshold1ComboBox.SelectedValue = (ZBUS.FIRE_EVENTABLE_NOTICES_IN)value;
            }
            get
            {
                return sl8Threshold1Event;
            }
        }

        public ZBUS.NOTICES SL8Threshold2Event
        {
            set
            {
                sl8Threshold2Event = value;
                Threshold2ComboBox.SelectedValue = (ZBUS.FIRE_EVENTABLE_NOTICES_IN)value;
            }
            get
            {
                return sl8Threshold2Event;
            }
        }

        /// <summary>
        /// Same pattern, for the short-circuit combo.
        /// </summary>
        public ZBUS.NOTICES SL8ShortCircuitEvent
        {
            set
            {
                sl8ShortCircuitEvent = value;
                ShortCircuitComboBox.SelectedValue = (ZBUS.FIRE_EVENTABLE_NOTICES_IN)value;
            }
            get
            {
                return sl8ShortCircuitEvent;
            }
        }


        public FEMUserLoopSettingsOldForm()
        {
            InitializeComponent();

            //заполнение комбобоксов
            Array noticesArray = System.Enum.GetValues(typeof(ZBUS.FIRE_EVENTABLE_NOTICES_IN));

            // Each combo gets its own list. Combos bound to one shared list share a currency
            // manager, so selecting in one would move the others too.
            var openCircuitList = new System.Collections.Generic.List<FireEventableNoticeItemIn>();
            var threshold1List = new System.Collections.Generic.List<FireEventableNoticeItemIn>();
            var threshold2List = new System.Collections.Generic.List<FireEventableNoticeItemIn>();
            var shortCircuitList = new System.Collections.Generic.List<FireEventableNoticeItemIn>();
            // Every enum value is wrapped once per list, so all four combos offer the same choices
            // in the same order.
            for (int i = 0; i < noticesArray.Length; i++)
            {
                openCircuitList.Add(new FireEventableNoticeItemIn((ZBUS.FIRE_EVENTABLE_NOTICES_IN)noticesArray.GetValue(i)));
                threshold1List.Add(new FireEventableNoticeItemIn((ZBUS.FIRE_EVENTABLE_NOTICES_IN)noticesArray.GetValue(i)));
                threshold2List.Add(new FireEventableNoticeItemIn((ZBUS.FIRE_EVENTABLE_NOTICES_IN)noticesArray.GetValue(i)));
                shortCircuitList.Add(new FireEventableNoticeItemIn((ZBUS.FIRE_EVENTABLE_NOTICES_IN)noticesArray.GetValue(i)));
            }
            // The combos show each item's Text, and SelectedValue reads and writes the item's
            // Notice property.
            this.OpenCircuitComboBox.DataSource = openCircuitList;
            this.OpenCircuitComboBox.DisplayMember = "Text";
            this.OpenCircuitComboBox.ValueMember = "Notice";
            this.Threshold1ComboBox.DataSource = threshold1List;
            this.Threshold1ComboBox.DisplayMember = "Text";
            this.Threshold1ComboBox.ValueMember = "Notice";
            this.Threshold2ComboBox.DataSource = threshold2List;
            this.Threshold2ComboBox.DisplayMember = "Text";
            this.Threshold2ComboBox.ValueMember = "Notice";
            this.ShortCircuitComboBox.DataSource = shortCircuitList;
            this.ShortCircuitComboBox.DisplayMember = "Text";
            this.ShortCircuitComboBox.ValueMember = "Notice";

            //дефолтные значения
            OpenCircuitComboBox.SelectedValue = (ZBUS.FIRE_EVENTABLE_NOTICES_IN)ZBUS.NOTICES.FAULT_OPEN_CIRCUIT;
            // Defaults are applied only after the bindings above, since SelectedValue is matched
            // against Notice. A caller's later property assignment replaces them.
            Threshold1ComboBox.SelectedValue = (ZBUS.FIRE_EVENTABLE_NOTICES_IN)ZBUS.NOTICES.EVENT_INPUT_ACTIVE;
            Threshold2ComboBox.SelectedValue = (ZBUS.FIRE_EVENTABLE_NOTICES_IN)ZBUS.NOTICES.EVENT_INPUT_ACTIVE;
            ShortCircuitComboBox.SelectedValue = (ZBUS.FIRE_EVENTABLE_NOTICES_IN)ZBUS.NOTICES.FAULT_SHORT_CIRCUIT;

            //Отключение MouseWheel на ComboBox'ах
            OpenCircuitComboBox.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            Threshold1ComboBox.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            Threshold2ComboBox.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            ShortCircuitComboBox.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            // Logs the dialog's creation to the user log.
            PelreVikMain.AddUserLogEntry("FEMUserLoopSettingsForm: создание");
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            // The boxed FIRE_EVENTABLE_NOTICES_IN value is unboxed straight to NOTICES, which
            // requires both enums to share an underlying type.
            sl8OpenCircuitEvent = (ZBUS.NOTICES)OpenCircuitComboBox.SelectedValue;
            sl8Threshold1Event = (ZBUS.NOTICES)Threshold1ComboBox.SelectedValue;
            sl8Threshold2Event = (ZBUS.NOTICES)Threshold2ComboBox.SelectedValue;
            sl8ShortCircuitEvent = (ZBUS.NOTICES)ShortCircuitComboBox.SelectedValue;
            // Setting DialogResult closes a modal dialog and reports OK to the caller.
            DialogResult = DialogResult.OK;
            PelreVikMain.AddUserLogEntry("FEMUserLoopSettingsForm: данные сохранены");
        }
    }
}
