/*
 * Builds the settings tab for one output and fills its four notice combo boxes with (code, text)
 * pairs sorted by text. The constructor runs the designer setup first, then relabels controls for
 * some device types, then binds each combo box to a list with Key as the value member. The
 * designer-side properties rely on that binding, because they read SelectedItem as a KeyValuePair
 * and write SelectedValue as an int code. GetActivationsM and GetAllActivationsM choose which enum
 * supplies the codes by device type, and GetEnemList turns those codes into pairs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZBUS;
using System.Linq;

namespace PelreVik
{
	public partial class OutputUPage : TabPage
	{        
        /// <summary>
        /// Device type that the notice properties in the designer part switch on.
        /// </summary>
        UNITESTDEVICES typeU;

        public OutputUPage(int output, ZBUS.UNITESTDEVICES typeU)
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
            // Tab caption from the output number, e.g. output 3 gives "Выход 3".
            this.Text = "Выход " + output.ToString();

            // For these two device types the labels switch to on/off wording and the seconds label
            // beside the delay field is shown.
            if (typeU == UNITESTDEVICES.A16_UOP_B || typeU == UNITESTDEVICES.Makc_U)
            {
                ActivationLabel.Text = "Условие включения:";
                ActivationILabel.Text = "Извещение при включении:";
                DeactivationLabel.Text = "Условие выключения:";
                DeactivationILabel.Text = "Извещение при выключении:";
                DelayLabel.Text = "задержка включения";
                DurationLabel.Text = "время включения";
                DurationLabel.Location = new System.Drawing.Point(145, 180);
                UnitLabel1.Visible = true;
            }
            // Makc_U matches both checks, and setting Visible to true a second time has no further
            // effect.
            if (typeU == UNITESTDEVICES.A16_Uop || typeU == UNITESTDEVICES.Makc_U)
            {
                this.UnitLabel1.Visible = true;
            }
            this.ActivationComboBox.MouseWheel += MainForm.DisableAddresMouseWheel;
            this.ActivationIComboBox.MouseWheel += MainForm.DisableAddresMouseWheel;
            this.DeactivationComboBox.MouseWheel += MainForm.DisableAddresMouseWheel;
            this.DeactivationIComboBox.MouseWheel += MainForm.DisableAddresMouseWheel;
            this.ControlZoneComboBox.MouseWheel += MainForm.DisableAddresMouseWheel;

            this.DurationNumericUpDown.MouseWheel += MainForm.DisableAddresMouseWheel;
            this.DelayNumericUpDown.MouseWheel += MainForm.DisableAddresMouseWheel;    

            // Each combo box gets its own list instance rather than a shared one. Combo boxes
            // bound to the same list object under one BindingContext share a currency manager, so
            // they would all move their selection together.
            List<KeyValuePair<int, string>> noticesList = GetActivationsM(typeU);
            this.ActivationIComboBox.DataSource = noticesList;
            // Key as the value member lets the properties select an entry by its int code through
            // SelectedValue.
            this.ActivationIComboBox.DisplayMember = "Value";
            this.ActivationIComboBox.ValueMember = "Key";
            // Preselects the entry whose code is 0.
            ActivationIComboBox.SelectedItem = noticesList.Find(x => x.Key == 0);

            List<KeyValuePair<int, string>> noticesList1 = GetAllActivationsM(typeU);
            this.ActivationComboBox.DataSource = noticesList1;
            this.ActivationComboBox.DisplayMember = "Value";
            this.ActivationComboBox.ValueMember = "Key";
            ActivationComboBox.SelectedItem = noticesList1.Find(x => x.Key == 0);

            List<KeyValuePair<int, string>> noticesList2 = GetAllActivationsM(typeU);
            this.DeactivationComboBox.DataSource = noticesList2;
            this.DeactivationComboBox.DisplayMember = "Value";
            this.DeactivationComboBox.ValueMember = "Key";
            DeactivationComboBox.SelectedItem = noticesList2.Find(x => x.Key == 0);

            List<KeyValuePair<int, string>> noticesList3 = GetActivationsM(typeU);
            this.DeactivationIComboBox.DataSource = noticesList3;
            this.DeactivationIComboBox.DisplayMember = "Value";
            this.DeactivationIComboBox.ValueMember = "Key";
            DeactivationIComboBox.SelectedItem = noticesList3.Find(x => x.Key == 0);
		}

        /// <summary>
        /// Returns the shorter list used by the two notice combo boxes. A16_Uop, A16_UOP_B and
        /// Makc_U take their codes from INF_EVENTABLE_NOTICES_AMB, and any other type takes
        /// FIRE_EVENTABLE_NOTICES_OUT. The result is ordered by display text, not by code.
        /// </summary>
        public List<KeyValuePair<int, string>> GetActivationsM(UNITESTDEVICES typeU)
        {
            switch (typeU)
            {
                case UNITESTDEVICES.A16_Uop:
                    List<KeyValuePair<int, string>> noticesList = GetEnemList(Enum.GetValues(typeof(INF_EVENTABLE_NOTICES_AMB)));
                    noticesList = noticesList.OrderBy(x => x.Value).ToList();
                    return noticesList;
                case UNITESTDEVICES.A16_UOP_B:
                    noticesList = GetEnemList(Enum.GetValues(typeof(INF_EVENTABLE_NOTICES_AMB)));
                    noticesList = noticesList.OrderBy(x => x.Value).ToList();
                    return noticesList;
                case UNITESTDEVICES.Makc_U:
                    noticesList = GetEnemList(Enum.GetValues(typeof(INF_EVENTABLE_NOTICES_AMB)));
                    noticesList = noticesList.OrderBy(x => x.Value).ToList();
                    return noticesList;
                default:
                    List<KeyValuePair<int, string>> noticesList1 = GetEnemList(Enum.GetValues(typeof(FIRE_EVENTABLE_NOTICES_OUT)));
                    noticesList1 = noticesList1.OrderBy(x => x.Value).ToList();
                    return noticesList1;
            }
        }

        /// <summary>
        /// Same as GetActivationsM, but the three listed types draw on
        /// ALL_EVENTABLE_NOTICES_UNITEST. The result fills the two condition combo boxes.
        /// </summary>
        public List<KeyValuePair<int, string>> GetAllActivationsM(UNITESTDEVICES typeU)
        {
            switch (typeU)
            {
                case UNITESTDEVICES.A16_Uop:
                    List<KeyValuePair<int, string>> noticesList = GetEnemList(Enum.GetValues(typeof(ALL_EVENTABLE_NOTICES_UNITEST)));
                    noticesList = noticesList.OrderBy(x => x.Value).ToList();
                    return noticesList;
                case UNITESTDEVICES.A16_UOP_B:
                    noticesList = GetEnemList(Enum.GetValues(typeof(ALL_EVENTABLE_NOTICES_UNITEST)));
                    noticesList = noticesList.OrderBy(x => x.Value).ToList();
                    return noticesList;
                case UNITESTDEVICES.Makc_U:
                    noticesList = GetEnemList(Enum.GetValues(typeof(ALL_EVENTABLE_NOTICES_UNITEST)));
                    noticesList = noticesList.OrderBy(x => x.Value).ToList();
                    return noticesList;
                default: 
                    List<KeyValuePair<int, string>> noticesList1 = GetEnemList(Enum.GetValues(typeof(FIRE_EVENTABLE_NOTICES_OUT)));
                    noticesList1 = noticesList1.OrderBy(x => x.Value).ToList();
                    return noticesList1;
            }
        }

        /// <summary>
        /// The unboxing cast to int succeeds only for enums whose underlying type is int. The text
        /// for each code comes from GetNoticeStringByCode, which receives the number cast to
        /// NOTICES.
        /// </summary>
        public List<KeyValuePair<int, string>> GetEnemList(System.Array ar)
        {
            List<KeyValuePair<int, string>> noticesList = new List<KeyValuePair<int, string>>();

            for (int i = 0; i < ar.Length; i++)
            {
                int tmp = (int)ar.GetValue(i);
                noticesList.Add(new KeyValuePair<int, string>(tmp, ZBUSBase.GetNoticeStringByCode((NOTICES)tmp)));
            }
            return noticesList;
        }

        /// <summary>
        /// Rounds the duration down to a multiple of 5, matching the designer's step of 5. For
        /// example, a typed 17 gives 17 % 5 = 2 and becomes 15. Setting Value raises ValueChanged
        /// again, but 15 % 5 is 0, so the second call changes nothing.
        /// </summary>
        void DurationNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if ((ushort)this.DurationNumericUpDown.Value % 5 != 0)
            {
                this.DurationNumericUpDown.Value -= (ushort)this.DurationNumericUpDown.Value % 5;
            }
        }

	}
}
