/*
 * Edits the stored settings of one device of type FEM_FOAM, FEM_GAS or FEM_WATER, held as rows of
 * a CfgDataSet keyed by a 64-bit address. The constructor records the address and mode, and the
 * Type setter relabels controls per variant. FEMForm_Shown fills the relay and zone lists and
 * creates any missing devices, ph_mapt and fourteen mapt_loops rows with defaults; UpdateData then
 * copies the stored values into the controls. After that, most handlers look the row up by
 * fulladr, write one field and call SetChanges. Checkbox LoopN edits loop row N+1 throughout, and
 * OKBtn_Click keeps the form open while a required setting is missing.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using ZBUS;
using OLCControls;

namespace PelreVik.PRM24
{
    public partial class FEMForm : FemForm
    {
        /// <summary>
        /// Defaults written into a freshly created ph_mapt row in FEMForm_Shown. The Byte-typed
        /// ones must stay within 0..255, and the UInt16 ones within 0..65535, or the row assignment
        /// no longer compiles.
        /// </summary>
        private const Byte DEFAULT_EQUIPMENT_DURATION = 0;
        /// <summary>
        /// Also the text FireDecision_CheckedChanged stores for FD2inAnyRadioButton, and the text
        /// UpdateData compares against to check that button again. The three uses must stay
        /// identical, or a saved default no longer selects any radio button.
        /// </summary>
        private const String DEFAULT_FIRE_DECISION = "по двум датчикам в любых шлейфах";
        private const Byte DEFAULT_RESET_IGNORE_TIME = 5;
        private const Byte DEFAULT_RESET_OFF_TIME = 5;
        private const Byte DEFAULT_START_DELAY = 10;
        private const Byte DEFAULT_START_DURATION = 5;
        /// <summary>
        /// start_interval is UInt16 rather than Byte. A new gas row takes the first constant, and a
        /// new foam or water row takes the second.
        /// </summary>
        private const UInt16 DEFAULT_START_INTERVAL_FOAM_WATER = 60;
        private const UInt16 DEFAULT_START_INTERVAL_GAS = 60;
        /// <summary>
        /// Only foam and water rows take this default. A new gas row gets wait_equipment_confirm
        /// set to false instead.
        /// </summary>
        private const Boolean DEFAULT_WAIT_EQUIPMENT_CONFIRM = true;
        private const Boolean DEFAULT_WAIT_START_CONFIRM = true;
        private const Byte DEFAULT_WAIT_START_CONFIRM_TIME = 180;
        /// <summary>
        /// Used for new rows of every type. Existing gas rows are also forced to false each time
        /// the form is shown.
        /// </summary>
        private const Boolean DEFAULT_ACTIVATION_ON_RESET = false;

        /// <summary>
        /// Backing value for NumPr. When it is 25, UserLoopSetupButton_Click opens the older
        /// four-event settings dialog; any other value opens the newer one.
        /// </summary>
        private uint numPr = 24;

        /// <summary>
        /// Dataset that every handler edits in place. Rows are found in it by fulladr, and callers
        /// read it back through DeviceData.
        /// </summary>
        private CfgDataSet maptdata;
        /// <summary>
        /// Full 64-bit device address and the lookup key for the devices, ph_mapt, mapt_loops and
        /// tcp_ip rows. Only its low byte can be changed, through AddressNumericUpDown.
        /// </summary>
        private ulong fulladr;
        /// <summary>
        /// Low byte of fulladr, kept in step with the address spinner.
        /// </summary>
        private int curadr;
        /// <summary>
        /// True for a standalone form. In that mode SetChanges commits the dataset on every edit,
        /// CreateNewDev writes an empty level_id, and both zone lists become the fixed range 0..255
        /// with zone creation disabled.
        /// </summary>
        private Boolean isindependent;
        /// <summary>
        /// When true, the zone lists are the fixed range 0..255, as in standalone mode, instead of
        /// the free zones of zones_f.
        /// </summary>
        private Boolean conc_device;
        /// <summary>
        /// Backing field for TargetFile. The full constructor sets it to an empty string.
        /// </summary>
        private String filename;

        public FEMForm()
        {
            // Designer setup can raise ValueChanged and CheckedChanged events. Handlers that begin
            // with a maptdata null check return early here, because the dataset is created only
            // later in the full constructor.
            InitializeComponent();
        }

        public FEMForm(ulong fadr, Boolean isIndependent, Boolean conc_dev, DEVICES type)
            :this()
        {
            // For fadr 0x0000000000010305, curadr becomes 0x05, that is 5. The spinner then shows
            // that value.
            fulladr = fadr;
            curadr = (int)(fadr & 0xFF);
            // Runs before maptdata exists. If this raises AddressNumericUpDown_ValueChanged, that
            // handler stops at its null check, so no devices row is looked up or changed yet.
            AddressNumericUpDown.Value = curadr;
			filename = "";
            // MainForm.DisableAddresMouseWheel is attached to the wheel events of the zone combo
            // box and seven numeric spinners. The same shared handler is used for all eight
            // controls.
            ControlZoneComboBox.MouseWheel += new System.Windows.Forms.MouseEventHandler(PelreVik.MainForm.DisableAddresMouseWheel);
            StartConfirmTimeNumericUpDown.MouseWheel += new System.Windows.Forms.MouseEventHandler(PelreVik.MainForm.DisableAddresMouseWheel);
            LoopResetTimeNumericUpDown.MouseWheel += new System.Windows.Forms.MouseEventHandler(PelreVik.MainForm.DisableAddresMouseWheel);
            LoopIgnoreTimeNumericUpDown.MouseWheel += new System.Windows.Forms.MouseEventHandler(PelreVik.MainForm.DisableAddresMouseWheel);
            EvTimeNumericUpDown.MouseWheel += new System.Windows.Forms.MouseEventHandler(PelreVik.MainForm.DisableAddresMouseWheel);
            StartPulsesDurationNumericUpDown.MouseWheel += new System.Windows.Forms.MouseEventHandler(PelreVik.MainForm.DisableAddresMouseWheel);
            StartPulsesIntervalNumericUpDown.MouseWheel += new System.Windows.Forms.MouseEventHandler(PelreVik.MainForm.DisableAddresMouseWheel);
            EqDurationNumericUpDown.MouseWheel += new System.Windows.Forms.MouseEventHandler(PelreVik.MainForm.DisableAddresMouseWheel);

            // Empty dataset that callers fill through DeviceData before the form is shown.
            // FEMForm_Shown then creates whatever rows for fulladr are still missing.
            maptdata = new CfgDataSet();
			conc_device = conc_dev;

            // Standalone mode hides OK and Cancel and makes the window 15 pixels shorter. The flag
            // set here also changes how SetChanges, CreateNewDev and both zone-list builders
            // behave.
            if(isIndependent)
            {
                this.Size = new System.Drawing.Size(Size.Width, Size.Height - 15);
                OKBtn.Visible = false;
                CancelBtn.Visible = false;
                isindependent = true;
            }

            // Set last because the private Type setter writes to controls created by
            // InitializeComponent. It also reads NumPr to build the group box title.
            Type = type;

            PelreVikMain.AddUserLogEntry("FEMForm: создание формы");
        }

		/// <summary>
		/// Exposes the edited dataset to callers. Handler edits show up through it at once; in
		/// standalone mode they have already been accepted by SetChanges.
		/// </summary>
		public CfgDataSet DeviceData
		{
			get { return maptdata; }
		}

        /// <summary>
        /// Write-only property that passes only the low byte to the spinner. The spinner's
        /// ValueChanged handler then rebuilds fulladr from the current upper bytes plus that byte,
        /// so 0x0000000000020409 shows 9.
        /// </summary>
        public ulong DeviceAddress
        {
            set
            {
                AddressNumericUpDown.Value = (Decimal)(value & 0xFF);
            }
        }

	    /// <summary>
	    /// Stores the file name and puts it in the window title after a prefix chosen by Type. For
	    /// a type outside the three FEM cases, the title is left as it was. A later SetChanges
	    /// appends an asterisk to the title set here.
	    /// </summary>
	    public string TargetFile
	    {
		    get { return filename; }
		    set
		    {
			    filename = value;
			    switch (Type)
			    {
				    case DEVICES.FEM_FOAM:
					    Text = "Посейдон-Н-СП(Б)-П: " + value;
					    break;
				    case DEVICES.FEM_GAS:
					    Text = "Посейдон-Н-СП(Б)-Г: " + value;
					    break;
				    case DEVICES.FEM_WATER:
					    Text = "Посейдон-Н-СП(Б)-В: " + value;
					    break;
			    }
		    }
	    }


        /// <summary>
        /// Backing field for Type. The NumPr setter and FEMForm_Shown switch on it directly.
        /// </summary>
        private DEVICES _type;
	    /// <summary>
	    /// The private setter relabels the group box and the controls that differ per type. The gas
	    /// case renames four loop checkboxes and two pulse labels and shows Loop6ReaskCheckBox. The
	    /// water case clears and disables Loop1CheckBox and Loop2CheckBox, which matches loop rows
	    /// 2 and 3 that FEMForm_Shown creates disabled for water.
	    /// </summary>
	    public DEVICES Type
	    {
		    get { return _type; }
		    private set
		    {
			    _type = value;
			    switch (_type)
			    {
				    case DEVICES.FEM_FOAM:
                        // NumPr is cast to ZEUS_PR_MAPT_TYPE and turned into the text shown after
                        // the model name. The NumPr setter repeats this, so the title ends up
                        // matching whichever of the two properties was set last.
                        FEMGroupBox.Text = string.Format("Посейдон-Н-СП(Б)-П {0}", ZBUSBase.GetZeusMAPTPRStringByCode((ZEUS_PR_MAPT_TYPE)NumPr));
					    break;
				    case DEVICES.FEM_GAS:
                        FEMGroupBox.Text = string.Format("Посейдон-Н-СП(Б)-Г {0}", ZBUSBase.GetZeusMAPTPRStringByCode((ZEUS_PR_MAPT_TYPE)NumPr));
					    Loop6CheckBox.Text = "ШС3: АПИ";
					    Loop6ReaskCheckBox.Visible = true;
					    Loop9CheckBox.Text = "ШС6: Пуск ОТВ";
					    Loop12CheckBox.Text = "ПТ1: Пуск ПТ";
					    Loop13CheckBox.Text = "ПТ2: Пуск ПТ";
					    StartPulsesDurationLabel.Text = "Длительность импульсов, с:";
					    StartPulsesIntervalLabel.Text = "Интервал между импульсами, с:";
					    break;
				    case DEVICES.FEM_WATER:
                        FEMGroupBox.Text = string.Format("Посейдон-Н-СП(Б)-В {0}", ZBUSBase.GetZeusMAPTPRStringByCode((ZEUS_PR_MAPT_TYPE)NumPr));
					    // Unchecking as well as disabling keeps these boxes from showing an
					    // enabled state for loops that water devices store as disabled.
					    Loop1CheckBox.Enabled = false;
					    Loop1CheckBox.Checked = false;
					    Loop1CheckBox.Text = "ОП2:";
					    Loop2CheckBox.Enabled = false;
					    Loop2CheckBox.Checked = false;
					    Loop2CheckBox.Text = "ОП3:";
					    break;
			    }
		    }
	    }


        /// <summary>
        /// Setting NumPr repeats the per-type labelling of the Type setter using the new number. If
        /// _type is none of the three FEM values, only the number is stored and no control changes.
        /// </summary>
        public UInt32 NumPr
        {
            get
            {
                return numPr;
            }
            set
            {
                numPr = value;
                switch (_type)
                {
                    case DEVICES.FEM_FOAM:
                        FEMGroupBox.Text = String.Format("Посейдон-Н-СП(Б)-П {0}", ZBUSBase.GetZeusMAPTPRStringByCode((ZEUS_PR_MAPT_TYPE) numPr));
                        break;
                    case DEVICES.FEM_GAS:
						FEMGroupBox.Text = String.Format("Посейдон-Н-СП(Б)-Г {0}", ZBUSBase.GetZeusMAPTPRStringByCode((ZEUS_PR_MAPT_TYPE) numPr));
                        Loop6CheckBox.Text = "ШС3: АПИ";
                        Loop6ReaskCheckBox.Visible = true;
                        Loop9CheckBox.Text = "ШС6: Пуск ОТВ";
                        Loop12CheckBox.Text = "ПТ1: Пуск ПТ";
                        Loop13CheckBox.Text = "ПТ2: Пуск ПТ";
					    StartPulsesDurationLabel.Text = "Длительность импульсов, с:";
					    StartPulsesIntervalLabel.Text = "Интервал между импульсами, с:";
                        break;
                    case DEVICES.FEM_WATER:
						FEMGroupBox.Text = String.Format("Посейдон-Н-СП(Б)-В {0}", ZBUSBase.GetZeusMAPTPRStringByCode((ZEUS_PR_MAPT_TYPE)numPr)); 
                        Loop1CheckBox.Enabled = false;
                        Loop1CheckBox.Checked = false;
                        Loop1CheckBox.Text = "ОП2:";
                        Loop2CheckBox.Enabled = false;
                        Loop2CheckBox.Checked = false;
                        Loop2CheckBox.Text = "ОП3:";
                        break;
                }
            }
        }

		/// <summary>
		/// Runs when the form appears. It fills both relay combo boxes with their handlers
		/// detached, builds the zone list and makes sure the devices, ph_mapt and mapt_loops rows
		/// for fulladr exist. It then loads the controls through UpdateData and sets per-type
		/// visibility. Any exception is logged, and the remaining steps of the setup are skipped.
		/// </summary>
		private void FEMForm_Shown(object sender, EventArgs e)
		{
			try
			{
				Int32 i = 0;
                // Values are listed in the order Enum.GetValues returns them, except that the
                // third and fourth entries change places. Values A,B,C,D,E become A,B,D,C,E in the
                // list.
                var managmentnotices = Enum.GetValues(typeof(MANAGEMENT_TO_NOTICES));
                var cb1data = new List<ManagmentToNotice>();
                for (int j = 0; j < managmentnotices.Length; j++)
                {
                    if (managmentnotices.Length >= 3 && j == 2)
                    {
                        cb1data.Add(new ManagmentToNotice((MANAGEMENT_TO_NOTICES)managmentnotices.GetValue(j + 1)));
                        continue;
                    }
                    if (managmentnotices.Length >= 3 && j == 3)
                    {
                        cb1data.Add(new ManagmentToNotice((MANAGEMENT_TO_NOTICES)managmentnotices.GetValue(j - 1)));
                        continue;
                    }
                    cb1data.Add(new ManagmentToNotice((MANAGEMENT_TO_NOTICES)managmentnotices.GetValue(j)));

                }

                // The handler is detached so that binding the list and selecting index 0 cannot
                // overwrite Managment_TO in an existing row. UpdateData reattaches it after the
                // stored value has been selected.
                cbManegmentTO.SelectedIndexChanged -= new EventHandler(this.cbManegmentTO_SelectedIndexChanged);
                cbManegmentTO.DataSource = cb1data;
                // Display and value both use the item's Text, which is also the string stored in
                // the row. That is what lets SelectedValue in UpdateData select an entry by that
                // string.
                cbManegmentTO.DisplayMember = "Text";
                cbManegmentTO.ValueMember = "Text";
                cbManegmentTO.SelectedIndex = 0;

                // Every FIRE_EVENTABLE_NOTICES_HOCHIKI value becomes one entry, in enumeration
                // order, with no reordering.
                var events = Enum.GetValues(typeof(FIRE_EVENTABLE_NOTICES_HOCHIKI));
                var cbdata = new List<FireEventableNoticeItemHochiki>();
                for (int j = 0; j < events.Length; j++)
                {
                    cbdata.Add(new FireEventableNoticeItemHochiki((FIRE_EVENTABLE_NOTICES_HOCHIKI)events.GetValue(j)));
                }
                
                // Detached for the same reason as the management combo box. UpdateData reattaches
                // it once Fire_Equipment1 has been loaded.
                cbFireEquipment.SelectedIndexChanged -= new EventHandler(this.cbFireEquipment_SelectedIndexChanged);
                cbFireEquipment.DataSource = cbdata;
                cbFireEquipment.DisplayMember = "Text";
                cbFireEquipment.ValueMember = "Text";
                cbFireEquipment.SelectedIndex = 0;

				Object[] zones;
				// Standalone or conc_device forms offer every zone number from 0 to 255 and cannot
				// create zones. Otherwise only zones from zones_f that no ph_buns row uses are
				// offered.
				if (isindependent || conc_device)
				{
					zones = new Object[256];
					for (i = 0; i < 256; i++)
					{
						zones[i] = (UInt16)i;
					}
					AddZoneButton.Enabled = false;
				}
				else
				{
					// One slot per zone plus slot 0. Skipped zones leave trailing nulls, which end
					// the copy loop below. For zones 1, 2 and 3 with zone 2 in ph_buns, the array
					// is {0, 1, 3, null}.
					zones = new Object[maptdata.zones_f.Rows.Count + 1];
					zones[i++] = (UInt16)0;

					DataRow[] findRows; // Если зона уже привязана к другому прибору, она пропускается
					// An empty filter with a sort on number returns every zone in ascending order.
					findRows = maptdata.zones_f.Select("", "number ASC");
					foreach (DataRow row in findRows)
					{
						CfgDataSet.zones_fRow zrow = (CfgDataSet.zones_fRow)row;
						// A zone counts as taken when any ph_buns row refers to it, whichever
						// device that row belongs to.
						CfgDataSet.ph_bunsRow[] findZonesBun = (CfgDataSet.ph_bunsRow[])maptdata.ph_buns.Select("(zone = " + zrow.number.ToString() + ")");
						if (findZonesBun.Length <= 0)
						{
							zones[i++] = zrow.number;
						}
					}
					AddZoneButton.Enabled = true;
				}
				// The ZeroZone item stands in for slot 0 of the array.
				// ControlZoneComboBox_SelectedIndexChanged maps index 0 back to zone 0, and
				// UpdateData selects it for a stored zone of 0.
				ControlZoneComboBox.Items.Add(PelreVikMain.ZeroZone);
				i = 1;
				// Stops at the end of the array or at the first unused slot, so only the zones
				// actually collected are added.
				while (i < zones.Length && zones[i] != null)
				{
					ControlZoneComboBox.Items.Add(zones[i++]);
				}

				// A missing devices row is created with CreateNewDev, which also marks the form as
				// changed.
				CfgDataSet.devicesRow devsRow = maptdata.devices.FindByaddress(fulladr);
				if (devsRow == null)
				{
					devsRow = CreateNewDev();
				}

				// No ph_mapt row means this address is new. Defaults are written, fourteen loop
				// rows are added and the form is marked changed. Existing rows keep their values,
				// apart from the gas adjustment below.
				CfgDataSet.ph_maptRow FEMRow = maptdata.ph_mapt.FindByaddress(fulladr);
				if (FEMRow == null)
				{
					FEMRow = maptdata.ph_mapt.Newph_maptRow();
					FEMRow.address = fulladr;
					FEMRow.equipment_duration = DEFAULT_EQUIPMENT_DURATION;
					FEMRow.fire_decision = DEFAULT_FIRE_DECISION;
					// The modification text is derived from Type, so it reflects the type passed
					// to the constructor.
					FEMRow.modification = ZBUSBase.GetTypeStringByCode(Type);
					FEMRow.reset_ignore_time = DEFAULT_RESET_IGNORE_TIME;
					FEMRow.reset_off_time = DEFAULT_RESET_OFF_TIME;
					FEMRow.start_delay = DEFAULT_START_DELAY;
					FEMRow.start_duration = DEFAULT_START_DURATION;
                    // Takes the Text of the first list entries, since both combo boxes were set to
                    // index 0 above. Their handlers are still detached at this point.
                    FEMRow.Fire_Equipment1 = ((FireEventableNoticeItemHochiki)cbFireEquipment.SelectedItem).Text;
                    FEMRow.Managment_TO = ((ManagmentToNotice)cbManegmentTO.SelectedItem).Text;
					if (Type == DEVICES.FEM_GAS)
					{
						FEMRow.start_interval = DEFAULT_START_INTERVAL_GAS;
						FEMRow.activation_on_reset = DEFAULT_ACTIVATION_ON_RESET;
					}
					else
					{
						FEMRow.start_interval = DEFAULT_START_INTERVAL_FOAM_WATER;
						FEMRow.activation_on_reset = DEFAULT_ACTIVATION_ON_RESET;
					}
					// Both threshold notices start as EVENT_INPUT_ACTIVE. Open and short circuit
					// start as their matching fault notices, which UserLoopSetupButton_Click later
					// converts back to codes.
					FEMRow.user_notice_1 = ZBUSBase.GetNoticeStringByCode(NOTICES.EVENT_INPUT_ACTIVE);
					FEMRow.user_notice_2 = ZBUSBase.GetNoticeStringByCode(NOTICES.EVENT_INPUT_ACTIVE);
					FEMRow.user_notice_open_circuit = ZBUSBase.GetNoticeStringByCode(NOTICES.FAULT_OPEN_CIRCUIT);
					FEMRow.user_notice_short_circuit = ZBUSBase.GetNoticeStringByCode(NOTICES.FAULT_SHORT_CIRCUIT);
					
					// The query timeout starts off with a value of 1. UpdateData copies both into
					// cbTO and nudTO.
					FEMRow.qweryTimeOut= false; FEMRow.qweryTimeOutValue=1;
                    if (Type == DEVICES.FEM_GAS)
                        FEMRow.wait_equipment_confirm = false;
                    else
                        FEMRow.wait_equipment_confirm = DEFAULT_WAIT_EQUIPMENT_CONFIRM;
					FEMRow.wait_start_confirm = DEFAULT_WAIT_START_CONFIRM;
					FEMRow.wait_start_confirm_time = DEFAULT_WAIT_START_CONFIRM_TIME;
					FEMRow.text = "Секционный прибор";
					maptdata.ph_mapt.Addph_maptRow(FEMRow);

					// Loop rows are numbered 1 to 14, and checkbox LoopN edits row N+1. Rows 5 to
					// 8 and row 12 start disabled and normally open, row 11 starts disabled and
					// normally closed, and the rest start enabled.
					for (i = 1; i < 15; i++)
					{
						CfgDataSet.mapt_loopsRow mloop = maptdata.mapt_loops.Newmapt_loopsRow();
						mloop.enabled = true;
						// The non-short-circuit | and & operators give the same result as || and
						// && here, because every operand is a simple comparison.
						if (i == 5 | i == 6 | i == 7 | i == 8 | i == 12)
						{
							mloop.isnormalopen = true;
							mloop.isnormalclosed = false;
							mloop.enabled = false;
						}
						if (i == 11)
						{
							mloop.enabled = false;
							mloop.isnormalopen = false;
							mloop.isnormalclosed = true;
						}
						// Later checks override earlier ones. For foam or water, row 7 is disabled
						// above and re-enabled here; for gas it stays disabled.
						if ((Type == DEVICES.FEM_FOAM | Type == DEVICES.FEM_WATER) & i == 7)
						{
							mloop.enabled = true;
						}
						// Matches the Type setter, which disables Loop1CheckBox and Loop2CheckBox
						// for water devices.
						if (Type == DEVICES.FEM_WATER)
						{
							if (i == 2 || i == 3)
							{
								mloop.enabled = false;
							}
						}
						mloop.loop_number = (Byte)i;
						mloop.mapt_address = fulladr;
						mloop.reask = false;
						mloop.text = "Цепь " + i.ToString();
                        mloop.Barrier_on_a_loop = false;

						maptdata.mapt_loops.Addmapt_loopsRow(mloop);
					}
					// Marks the title, and in standalone mode commits the new rows at once.
					SetChanges();
				}
				else
				{
					// Existing gas rows have activation_on_reset forced off. AcceptChanges on the
					// row makes that value part of its original state, so forcing it does not
					// leave the row modified; it also accepts any other pending edit on that row.
					if (Type == DEVICES.FEM_GAS)
					{
						FEMRow.activation_on_reset = false;
						FEMRow.AcceptChanges();
					}
				}
				// Must follow row creation, because UpdateData looks up the ph_mapt row by fulladr
				// and reads its loop rows.
				UpdateData();

				PelreVikMain.AddUserLogEntry("FEMForm: показ, адрес " + fulladr.ToString());

                // Runs after UpdateData, so these visibility settings win over any set while
                // loading. Foam and water hide the third contact-type pair and show checkTO, while
                // gas hides the query-timeout controls and checkTO.
                switch (_type)
                {
                    case DEVICES.FEM_WATER:
                    case DEVICES.FEM_FOAM:
                        cbNR3.Visible = false;
                        cbNZ3.Visible = false;
                        checkTO.Enabled = true;
                        checkTO.Visible = true;
                        labelTO.Visible = true;                        
                        break;
                    case DEVICES.FEM_GAS:
                        nudTO.Visible = cbTO.Visible = lbTO.Visible = false;
                        checkTO.Enabled = false;
                        checkTO.Visible = false;
                        labelTO.Visible = false;
                        break;
                    default:
                        break;
                }                
			}
			catch (Exception ex)
			{
				PelreVikMain.AddException(ex);
			}
		}

        /// <summary>
        /// Adds a devices row at fulladr with the type string taken from Type. The level_id is
        /// empty for standalone forms and PH_PANEL_MASTER otherwise, and the form is marked
        /// changed. It does not look for an existing row, so callers check first, as FEMForm_Shown
        /// does.
        /// </summary>
        public CfgDataSet.devicesRow CreateNewDev()
        {
            CfgDataSet.devicesRow devsRow = null;
            devsRow = maptdata.devices.NewdevicesRow();
            devsRow.address = fulladr;
			if (isindependent)
			{
				devsRow.level_id = "";
			}
			else
			{
				devsRow.level_id = "PH_PANEL_MASTER";
			}
            devsRow.type = ZBUSBase.GetTypeStringByCode(Type);
            maptdata.devices.AdddevicesRow(devsRow);
			SetChanges();
            return devsRow;
        }

        /// <summary>
        /// Edits only the low byte of the address. The devices row is found under the old fulladr
        /// before it changes. If no such row exists yet, the assignment throws and the exception is
        /// logged.
        /// </summary>
        private void AddressNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (maptdata == null) return;

                CfgDataSet.devicesRow devsRow = maptdata.devices.FindByaddress(fulladr);
                curadr = (int)AddressNumericUpDown.Value;
                // Clearing the low byte first makes the addition act like OR, so no carry reaches
                // the upper bytes. For 0x0000000001020305 and a spinner value of 7, the result is
                // 0x0000000001020307.
                fulladr = (fulladr & 0xFFFFFFFFFFFFFF00) + (UInt64)curadr;
                devsRow.address = fulladr;
				SetChanges();
            }
            catch (Exception ex)
            {
				PelreVikMain.AddException(ex);
            }
        }

        private void ControlZoneComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // An index of -1 occurs while the item list is cleared and refilled, as in
                // AddZoneButton_Click, and is ignored.
                if (maptdata == null || ControlZoneComboBox.SelectedIndex == -1) return;

                CfgDataSet.ph_maptRow FEMRow = maptdata.ph_mapt.FindByaddress(fulladr);
                if (ControlZoneComboBox.SelectedIndex == 0)
                {
                    FEMRow.zone = 0;
                }
                else
                {
                    // Items after the first are boxed UInt16 values, so this unboxing cast must
                    // match that type exactly or it throws into the catch.
                    FEMRow.zone = (UInt16)ControlZoneComboBox.SelectedItem;
                }
				SetChanges();
            }
            catch (Exception ex)
            {
				PelreVikMain.AddException(ex);
            }
        }

        private void TextTextBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (maptdata == null) return;

                // The row is looked up on every keystroke, and its text follows the text box
                // exactly, including an empty string.
                CfgDataSet.ph_maptRow FEMRow = maptdata.ph_mapt.FindByaddress(fulladr);
                FEMRow.text = TextTextBox.Text;
				SetChanges();
            }
            catch (Exception ex)
            {
				PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Opens ZoneBindingForm in ACTUATING mode for this device type and address. The dialog
        /// works on a merged copy of the whole dataset, and the copy is merged back only on OK.
        /// </summary>
        private void NetActivationButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (maptdata == null) return;

				PelreVikMain.AddUserLogEntry("FEMForm: изменение привязок к зонам");

                ZoneBindingForm ZoneBindingForm = new ZoneBindingForm();
                ZoneBindingForm.BlockMode = ZoneType.ACTUATING;
                ZoneBindingForm.BindMode = Type;
                ZoneBindingForm.DescriptionText = "Укажите зоны и условия срабатывания\"Посейдон-Н-СП(Б)\" по адресу " + ZBUSBase.GetAddressString(fulladr);
                ZoneBindingForm.A2Address = fulladr;
                // The child dataset receives a copy of maptdata and accepts it, so inside the
                // dialog only the edits made there count as pending changes.
                ZoneBindingForm.DeviceData.Merge(maptdata);
                ZoneBindingForm.DeviceData.AcceptChanges();
                if (ZoneBindingForm.ShowDialog() == DialogResult.OK)
                {
                    // On OK the child rows are merged back by primary key, and the form is marked
                    // changed. On Cancel maptdata is left untouched.
                    maptdata.Merge(ZoneBindingForm.DeviceData);
                    SetChanges();

                    PelreVikMain.AddUserLogEntry("FEMForm: подтверждение изменения привязок к зонам");
                }
            }
            catch (Exception ex)
            {
				PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Same flow as NetActivationButton_Click, but the dialog opens in BLOCKING mode to edit
        /// zone blockings. The merge back again happens only on OK.
        /// </summary>
        private void BlockButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (maptdata == null) return;

				PelreVikMain.AddUserLogEntry("FEMForm: изменение блокировок в зонах");

                ZoneBindingForm ZoneBindingForm = new ZoneBindingForm();
                ZoneBindingForm.BlockMode = ZoneType.BLOCKING;
                ZoneBindingForm.BindMode = Type;
                ZoneBindingForm.DescriptionText = "Укажите зоны и условия блокировок\"Посейдон-Н-СП(Б)\" по адресу " + ZBUSBase.GetAddressString(fulladr);
                ZoneBindingForm.A2Address = fulladr;
                ZoneBindingForm.DeviceData.Merge(maptdata);
                ZoneBindingForm.DeviceData.AcceptChanges();
                if (ZoneBindingForm.ShowDialog() == DialogResult.OK)
                {
                    maptdata.Merge(ZoneBindingForm.DeviceData);
                    SetChanges();

                    PelreVikMain.AddUserLogEntry("FEMForm: подтверждение изменения блокировок в зонах");
                }
            }
            catch (Exception ex)
            {
				PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Shared by the three fire-decision radio buttons, so it runs for the button being cleared
        /// as well as the one being set. Each time it writes the text of whichever button is
        /// currently checked. If none is checked, the stored text stays as it was, but the form is
        /// still marked changed.
        /// </summary>
        private void FireDecision_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (maptdata == null) return;

                CfgDataSet.ph_maptRow FEMRow = maptdata.ph_mapt.FindByaddress(fulladr);
                if (FD2in1RadioButton.Checked)
                {
                    FEMRow.fire_decision = "по двум датчикам в одном шлейфе";
                }
                else if (FD2in3RadioButton.Checked)
                {
                    FEMRow.fire_decision = "по двум датчикам в разных шлейфах";
                }
                else if (FD2inAnyRadioButton.Checked)
                {
                    FEMRow.fire_decision = DEFAULT_FIRE_DECISION;
                }
				SetChanges();
            }
            catch (Exception ex)
            {
				PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Turning equipment confirmation on forces Loop10CheckBox (loop row 11) checked and locks
        /// it. Turning it off only unlocks that checkbox and leaves its check state as it is.
        /// </summary>
        private void EquipmentConfirmCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (maptdata == null) return;

                if (EquipmentConfirmCheckBox.Checked)
                {
                    Loop10CheckBox.Checked = true;
                }
                Loop10CheckBox.Enabled = !EquipmentConfirmCheckBox.Checked;

                CfgDataSet.ph_maptRow FEMRow = maptdata.ph_mapt.FindByaddress(fulladr);
                FEMRow.wait_equipment_confirm = EquipmentConfirmCheckBox.Checked;
				SetChanges();
            }
            catch (Exception ex)
            {
				PelreVikMain.AddException(ex);
            }
        }

        private void ActivationOnResetCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (maptdata == null) return;

                CfgDataSet.ph_maptRow FEMRow = maptdata.ph_mapt.FindByaddress(fulladr);
                FEMRow.activation_on_reset = ActivationOnResetCheckBox.Checked;
				SetChanges();
            }
            catch (Exception ex)
            {
				PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Enables the confirmation-time spinner only while confirmation is on. Loop9CheckBox (loop
        /// row 10) is locked meanwhile, so the loop it depends on cannot be switched off from
        /// there.
        /// </summary>
        private void StartConfirmCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (maptdata == null) return;

                StartConfirmTimeNumericUpDown.Enabled = StartConfirmCheckBox.Checked;
                Loop9CheckBox.Enabled = !StartConfirmCheckBox.Checked;

                CfgDataSet.ph_maptRow FEMRow = maptdata.ph_mapt.FindByaddress(fulladr);
                FEMRow.wait_start_confirm = StartConfirmCheckBox.Checked;
				SetChanges();
            }
            catch (Exception ex)
            {
				PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Converting a decimal above 255 to Byte throws OverflowException. The catch then logs it
        /// and leaves the row's previous value in place; the other Byte-casting spinner handlers
        /// below behave the same way.
        /// </summary>
        private void StartConfirmTimeNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (maptdata == null) return;

                CfgDataSet.ph_maptRow FEMRow = maptdata.ph_mapt.FindByaddress(fulladr);
                FEMRow.wait_start_confirm_time = (Byte)StartConfirmTimeNumericUpDown.Value;
				SetChanges();
            }
            catch (Exception ex)
            {
				PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Writes reset_off_time, which starts at DEFAULT_RESET_OFF_TIME for new rows.
        /// </summary>
        private void LoopResetTimeNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (maptdata == null) return;

                CfgDataSet.ph_maptRow FEMRow = maptdata.ph_mapt.FindByaddress(fulladr);
                FEMRow.reset_off_time = (Byte)LoopResetTimeNumericUpDown.Value;
				SetChanges();
            }
            catch (Exception ex)
            {
				PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Writes reset_ignore_time, which starts at DEFAULT_RESET_IGNORE_TIME for new rows.
        /// </summary>
        private void LoopIgnoreTimeNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (maptdata == null) return;

                CfgDataSet.ph_maptRow FEMRow = maptdata.ph_mapt.FindByaddress(fulladr);
                FEMRow.reset_ignore_time = (Byte)LoopIgnoreTimeNumericUpDown.Value;
				SetChanges();
            }
            catch (Exception ex)
            {
				PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Generic handler for loop checkboxes. It recovers the loop number from the control's
        /// name, updates the controls that depend on that loop and writes enabled into loop row
        /// number+1.
        /// </summary>
        private void LoopsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (maptdata == null) return;

                // Expects the sender to be a CheckBox. Any other sender makes cb null, and the
                // first access throws into the catch.
                CheckBox cb = sender as CheckBox;

                if (cb.Checked)
                {
					PelreVikMain.AddUserLogEntry("FEMForm: разрешена работа шлейфа " + cb.Text);
                }
                else
                {
					PelreVikMain.AddUserLogEntry("FEMForm: запрещена работа шлейфа " + cb.Text);
                }

                // The trims work on character sets, not prefixes. TrimStart drops any leading L, o
                // or p and TrimEnd any trailing C, h, e, c, k, B, o or x, so "Loop10CheckBox"
                // becomes "10". int.Parse throws if anything other than digits is left.
                int num = int.Parse(cb.Name.TrimStart("Loop".ToCharArray()).TrimEnd("CheckBox".ToCharArray()));

                // Loop9 gates StartConfirmCheckBox. Unchecking the loop clears and locks the
                // confirmation box, and that box's own handler then stores wait_start_confirm as
                // false.
                if (num == 9)
                {
                    if (cb.Checked) StartConfirmCheckBox.Enabled = true;
                    else
                    {
                        StartConfirmCheckBox.Checked = false;
                        StartConfirmCheckBox.Enabled = false;
                    }
                }
                // Loop10 gates EquipmentConfirmCheckBox in the same way. It also enables the
                // cbNR7/cbNZ7 contact-type pair that belongs to loop row 11.
                if (num == 10)
                {
                    if (cb.Checked) EquipmentConfirmCheckBox.Enabled = true;
                    else
                    {
                        EquipmentConfirmCheckBox.Checked = false;
                        EquipmentConfirmCheckBox.Enabled = false;
                    }

                    cbNR7.Enabled = Loop10CheckBox.Checked;
                    cbNZ7.Enabled = Loop10CheckBox.Checked;
                }
                // Loop7 enables the cbNR4/cbNZ4 contact-type pair of loop row 8.
                if (num == 7)
                {
                    cbNR4.Enabled = Loop7CheckBox.Checked;
                    cbNZ4.Enabled = Loop7CheckBox.Checked;
                }
                // Controls.Find with true also searches nested containers, so a reask box inside a
                // group box is found. If no control has that name, nothing changes.
                String reaskname = "Loop" + num.ToString() + "ReaskCheckBox";
                Control[] findControl = this.Controls.Find(reaskname, true);
                if (findControl != null && findControl.Length > 0)
                {
                    CheckBox cb1 = findControl[0] as CheckBox;
                    cb1.Enabled = cb.Checked;
                }
                String textname = "Loop" + num.ToString() + "TextBox";
                findControl = this.Controls.Find(textname, true);
                if (findControl != null && findControl.Length > 0)
                {
                    TextBox tb = findControl[0] as TextBox;
                    tb.Enabled = cb.Checked;
                }
                // Checkbox LoopN stores into row N+1. A missing row is skipped, but SetChanges
                // still marks the form.
                CfgDataSet.mapt_loopsRow loopRow = maptdata.mapt_loops.FindBymapt_addressloop_number(fulladr, (Byte)(num + 1));
                if (loopRow != null) loopRow.enabled = cb.Checked;
				SetChanges();
            }
            catch (Exception ex)
            {
				PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Loop11CheckBox maps to loop row 12. It also enables the user-loop settings button, the
        /// loop text and the cbNR8/cbNZ8 pair. With no row 12 the assignment throws and the control
        /// changes above remain.
        /// </summary>
        private void Loop11CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (maptdata == null) return;

                UserLoopSetupButton.Enabled = Loop11CheckBox.Checked;
                Loop11TextBox.Enabled = Loop11CheckBox.Checked;

                CfgDataSet.mapt_loopsRow loopRow = maptdata.mapt_loops.FindBymapt_addressloop_number(fulladr, 12);
                loopRow.enabled = Loop11CheckBox.Checked;

                cbNR8.Enabled = Loop11CheckBox.Checked;
                cbNZ8.Enabled = Loop11CheckBox.Checked;

				SetChanges();
            }
            catch (Exception ex)
            {
				PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Edits the four notice settings of the user loop through one of two dialogs chosen by
        /// NumPr. Stored strings are converted to NOTICES codes for the dialog and back to strings
        /// on OK.
        /// </summary>
        private void UserLoopSetupButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (maptdata == null) return;

				PelreVikMain.AddUserLogEntry("FEMForm: изменение настроек пользовательского шлейфа");

                CfgDataSet.ph_maptRow PhMaptRow = maptdata.ph_mapt.FindByaddress(fulladr);

                // With NumPr 25 the older dialog edits the four notices only. io_shl_typ is
                // neither read nor written on this path.
                if (NumPr == 25)
                {
	                FEMUserLoopSettingsOldForm FEMUserLoopSetupFormRO = new FEMUserLoopSettingsOldForm();

	                FEMUserLoopSetupFormRO.SL8OpenCircuitEvent = ZBUSBase.GetCodeByNoticeString(PhMaptRow.user_notice_open_circuit);
	                FEMUserLoopSetupFormRO.SL8ShortCircuitEvent = ZBUSBase.GetCodeByNoticeString(PhMaptRow.user_notice_short_circuit);
	                FEMUserLoopSetupFormRO.SL8Threshold1Event = ZBUSBase.GetCodeByNoticeString(PhMaptRow.user_notice_1);
	                FEMUserLoopSetupFormRO.SL8Threshold2Event = ZBUSBase.GetCodeByNoticeString(PhMaptRow.user_notice_2);

	                if (FEMUserLoopSetupFormRO.ShowDialog() == DialogResult.OK)
	                {
		                PhMaptRow.user_notice_open_circuit = ZBUSBase.GetNoticeStringByCode(FEMUserLoopSetupFormRO.SL8OpenCircuitEvent);
		                PhMaptRow.user_notice_short_circuit = ZBUSBase.GetNoticeStringByCode(FEMUserLoopSetupFormRO.SL8ShortCircuitEvent);
		                PhMaptRow.user_notice_1 = ZBUSBase.GetNoticeStringByCode(FEMUserLoopSetupFormRO.SL8Threshold1Event);
		                PhMaptRow.user_notice_2 = ZBUSBase.GetNoticeStringByCode(FEMUserLoopSetupFormRO.SL8Threshold2Event);
	                }
                }
                else
                {
		            FEMUserLoopSettingsForm FEMUserLoopSetupForm = new FEMUserLoopSettingsForm();
                    bool SL8_typ = false;
                    // Reading a DBNull column of a typed DataRow throws. The catch stores false,
                    // so the later reads of io_shl_typ below succeed.
                    try { SL8_typ = PhMaptRow.io_shl_typ; }
                    catch { PhMaptRow.io_shl_typ = false; }
                    FEMUserLoopSetupForm.SL8_typ = SL8_typ;
	                FEMUserLoopSetupForm.SL8OpenCircuitEvent = ZBUSBase.GetCodeByNoticeString(PhMaptRow.user_notice_open_circuit);
	                FEMUserLoopSetupForm.SL8ShortCircuitEvent = ZBUSBase.GetCodeByNoticeString(PhMaptRow.user_notice_short_circuit);
	                FEMUserLoopSetupForm.SL8Threshold1Event = ZBUSBase.GetCodeByNoticeString(PhMaptRow.user_notice_1);

                    // For a row whose flag is off, a first-threshold event of FIRE_1, FIRE_2 or
                    // FIRE_3 still opens the dialog with SL8_typ on. The same test follows for the
                    // second threshold, and either match is enough.
                    if (!PhMaptRow.io_shl_typ)
                    {
                        if (FEMUserLoopSetupForm.SL8Threshold1Event == NOTICES.FIRE_1 || FEMUserLoopSetupForm.SL8Threshold1Event == NOTICES.FIRE_2 || FEMUserLoopSetupForm.SL8Threshold1Event == NOTICES.FIRE_3)
                        {
                            FEMUserLoopSetupForm.SL8_typ = true;
                        }
                    }

                    FEMUserLoopSetupForm.SL8Threshold2Event = ZBUSBase.GetCodeByNoticeString(PhMaptRow.user_notice_2);

                    if (!PhMaptRow.io_shl_typ)
                    {
                        if (FEMUserLoopSetupForm.SL8Threshold2Event == NOTICES.FIRE_1 || FEMUserLoopSetupForm.SL8Threshold2Event == NOTICES.FIRE_2 || FEMUserLoopSetupForm.SL8Threshold2Event == NOTICES.FIRE_3)
                        {
                            FEMUserLoopSetupForm.SL8_typ = true;
                        }
                    }

	                if (FEMUserLoopSetupForm.ShowDialog() == DialogResult.OK)
	                {
		                PhMaptRow.user_notice_open_circuit = ZBUSBase.GetNoticeStringByCode(FEMUserLoopSetupForm.SL8OpenCircuitEvent);
		                PhMaptRow.user_notice_short_circuit = ZBUSBase.GetNoticeStringByCode(FEMUserLoopSetupForm.SL8ShortCircuitEvent);
		                PhMaptRow.user_notice_1 = ZBUSBase.GetNoticeStringByCode(FEMUserLoopSetupForm.SL8Threshold1Event);
		                PhMaptRow.user_notice_2 = ZBUSBase.GetNoticeStringByCode(FEMUserLoopSetupForm.SL8Threshold2Event);
                        // On OK the dialog's SL8_typ becomes the stored flag, so a value turned on
                        // by the fire-event tests above is saved too.
                        PhMaptRow.io_shl_typ = FEMUserLoopSetupForm.SL8_typ;
	                }
                }

                SetChanges();

                PelreVikMain.AddUserLogEntry("FEMForm: подтверждение изменения настроек пользовательского шлейфа");
            }
            catch (Exception ex)
            {
				PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Generic text handler for loop text boxes, parsed like the checkbox names but with the
        /// character set of "TextBox". "Loop8TextBox" trims to 8, and the text goes into loop row
        /// 9. A missing row throws into the catch.
        /// </summary>
        private void LoopsTextBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (maptdata == null) return;

                TextBox cb = sender as TextBox;
                int num = int.Parse(cb.Name.TrimStart("Loop".ToCharArray()).TrimEnd("TextBox".ToCharArray()));

                CfgDataSet.mapt_loopsRow loopRow = maptdata.mapt_loops.FindBymapt_addressloop_number(fulladr, (Byte)(num + 1));
                loopRow.text = cb.Text;
				SetChanges();
            }
            catch (Exception ex)
            {
				PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Stores the start delay and then passes the stored value to
        /// FEMExtinguishControl.EvacuationTime. Because SetChanges runs first, a failure in that
        /// last call still leaves the form marked changed.
        /// </summary>
        private void EvTimeNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (maptdata == null) return;

                CfgDataSet.ph_maptRow FEMRow = maptdata.ph_mapt.FindByaddress(fulladr);
                FEMRow.start_delay = (Byte)EvTimeNumericUpDown.Value;
				SetChanges();
                FEMExtinguishControl.EvacuationTime = FEMRow.start_delay;
            }
            catch (Exception ex)
            {
				PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Same pattern for start_duration, passed on to StartImpulseDuration.
        /// </summary>
        private void StartPulsesDurationNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (maptdata == null) return;

                CfgDataSet.ph_maptRow FEMRow = maptdata.ph_mapt.FindByaddress(fulladr);
                FEMRow.start_duration = (Byte)StartPulsesDurationNumericUpDown.Value;
				SetChanges();
                FEMExtinguishControl.StartImpulseDuration = (Byte)FEMRow.start_duration;
            }
            catch (Exception ex)
            {
				PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// start_interval is UInt16, so here the cast only throws above 65535. The value is then
        /// passed on to StartPulsesInterval.
        /// </summary>
        private void StartPulsesIntervalNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (maptdata == null) return;

                CfgDataSet.ph_maptRow FEMRow = maptdata.ph_mapt.FindByaddress(fulladr);
                // Unlike the Byte fields, a value between 256 and 65535 fits this column.
                FEMRow.start_interval = (UInt16)StartPulsesIntervalNumericUpDown.Value;
				SetChanges();
                FEMExtinguishControl.StartPulsesInterval = FEMRow.start_interval;
            }
            catch (Exception ex)
            {
				PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Same pattern for equipment_duration. The display control receives the spinner value
        /// rather than the row value, but the two are equal after the cast.
        /// </summary>
        private void EqDurationNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (maptdata == null) return;

                CfgDataSet.ph_maptRow FEMRow = maptdata.ph_mapt.FindByaddress(fulladr);
                FEMRow.equipment_duration = (Byte)EqDurationNumericUpDown.Value;
				SetChanges();
                FEMExtinguishControl.EquipmentImpulseDuration = (Byte)EqDurationNumericUpDown.Value;
            }
            catch (Exception ex)
            {
				PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Runs the checks that must pass before the dialog closes with OK. The base validation
        /// comes first, then the zone check and the three contact-type checks.
        /// </summary>
        private void OKBtn_Click(object sender, EventArgs e)
        {
            try
            {
	            Boolean bNoExceptions = false;

                if (maptdata == null) return;

                // Broadcast numbers are collected from the whole dataset by
                // MainForm.AllbroadcastListForming. The list goes to the base OKBtnClick along
                // with the TCP/IP controls, and a false result ends the handler with no further
                // checks.
                List<UInt32> coflList = new List<UInt32>();
                PelreVik.MainForm.AllbroadcastListForming(maptdata, coflList);
                 
                if (!OKBtnClick(maptdata, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, numericUpDown1, null, coflList, sender, e))
                    return;

	            CfgDataSet.ph_maptRow FEMRow = maptdata.ph_mapt.FindByaddress(fulladr);
                // Each failed check shows its own message and sets DialogResult to None, which
                // keeps the modal form open. All checks run, so several messages can appear one
                // after another.
                if (FEMRow.zone == 0)
	            {
		            System.Windows.Forms.MessageBox.Show("Не указана зона контроля прибора.\r\nНевозможно сохранить данные.", "Ошибка", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
		            bNoExceptions = true;
		            this.DialogResult = System.Windows.Forms.DialogResult.None;
	            }
				// A pair passes when at least one of its two boxes is checked. Pair 1 belongs to
				// Loop4CheckBox, pair 2 to Loop5CheckBox and pair 3 to Loop6CheckBox, as loaded in
				// UpdateData.
				if (!cbNZ1.Checked & !cbNR1.Checked)
				{
					System.Windows.Forms.MessageBox.Show("Для шлейфа ШC1: АПИ не задан тип.", "Ошибка", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					bNoExceptions = true;
					this.DialogResult = System.Windows.Forms.DialogResult.None;
				}
				if (!cbNZ2.Checked & !cbNR2.Checked)
				{
					System.Windows.Forms.MessageBox.Show("Для шлейфа ШС2: АПИ не задан тип.", "Ошибка", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					bNoExceptions = true;
					this.DialogResult = System.Windows.Forms.DialogResult.None;
				}
				if (!cbNZ3.Checked & !cbNR3.Checked)
				{
					System.Windows.Forms.MessageBox.Show("Для шлейфа ШС3: АПИ не задан тип.", "Ошибка", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					bNoExceptions = true;
					this.DialogResult = System.Windows.Forms.DialogResult.None;
				}
				// bNoExceptions becomes true after any failed check, and only when every check
				// passes is the result set to OK.
				if (!bNoExceptions)
				{
					this.DialogResult = System.Windows.Forms.DialogResult.OK;

					PelreVikMain.AddUserLogEntry("FEMForm: сохранение данных формы");
				}
            }
            catch (Exception ex)
            {
				PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Creates a zone through MainForm.PHWindow, copies that window's zones_f into maptdata and
        /// rebuilds the zone list as FEMForm_Shown does. It then selects the new zone, or restores
        /// the previous selection when CreateNewZone returns 0.
        /// </summary>
        private void AddZoneButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Captured before the list is cleared, because clearing loses the selection.
                Object selObject = ControlZoneComboBox.SelectedItem;

                if (PelreVik.MainForm.PHWindow == null)
                {
                    System.Windows.Forms.MessageBox.Show("Ошибка при создании зоны контроля устройства.", "Ошибка", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }
                Int32 zoneNumber = PelreVik.MainForm.PHWindow.CreateNewZone();
                // The merge brings the new zone row into maptdata, so the rebuild below can list
                // it unless a ph_buns row already uses it.
                maptdata.zones_f.Merge(PelreVik.MainForm.PHWindow.DeviceData.zones_f);

                Int32 i = 0;
                Object[] zones;
				if (isindependent || conc_device)
				{
					zones = new Object[256];
					for (i = 0; i < 256; i++)
					{
						zones[i] = (UInt16)i;
					}
				}
				else
				{
					zones = new Object[maptdata.zones_f.Rows.Count + 1];
					zones[i++] = (UInt16)0;

					DataRow[] findRows; // Если зона уже привязана к другому прибору, она пропускается
					findRows = maptdata.zones_f.Select("", "number ASC");
					foreach (DataRow row in findRows)
					{
						CfgDataSet.zones_fRow zrow = (CfgDataSet.zones_fRow)row;
						CfgDataSet.ph_bunsRow[] findZonesBun = (CfgDataSet.ph_bunsRow[])maptdata.ph_buns.Select("(zone = " + zrow.number.ToString() + ")");
						if (findZonesBun.Length <= 0)
						{
							zones[i++] = zrow.number;
						}
					}
				}
                // Clearing sets SelectedIndex to -1, which the zone handler ignores. The selection
                // made below then writes the zone into the row again.
                ControlZoneComboBox.Items.Clear();
                ControlZoneComboBox.Items.Add(PelreVikMain.ZeroZone);
                i = 1;
                while (i < zones.Length && zones[i] != null)
                {
                    ControlZoneComboBox.Items.Add(zones[i++]);
                }
                if (zoneNumber != 0)
                {
                    // The search starts after index 0, which skips the ZeroZone item, and wraps
                    // around. It returns the first item whose text begins with the number, so new
                    // zone 1 in a list holding 1 and 12 finds 1. A result of -1 clears the
                    // selection.
                    Int32 number = ControlZoneComboBox.FindString(zoneNumber.ToString(), 0);
                    ControlZoneComboBox.SelectedIndex = number;
                }
                else
                {
                    ControlZoneComboBox.SelectedItem = selObject;
                }
            }
            catch (Exception ex)
            {
				PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Locks the address spinner so the low byte of fulladr cannot be changed through this
        /// form.
        /// </summary>
        public void DenyAddressEdit()
        {
            AddressNumericUpDown.Enabled = false;
        }

        /// <summary>
        /// Copies the ph_mapt row and its loop rows into the controls. Each field is loaded in its
        /// own try block, so a column that throws, such as a DBNull value in a typed row, is logged
        /// and the remaining fields still load.
        /// </summary>
        private void UpdateData()
        {
            try
            {
                CfgDataSet.ph_maptRow FEMRow = maptdata.ph_mapt.FindByaddress(fulladr);
                // A stored zone that is not in the list cannot be selected, and a stored zone of 0
                // selects the ZeroZone item.
                try
                {
                    if (FEMRow.zone == 0)
                    {
                        ControlZoneComboBox.SelectedItem = PelreVikMain.ZeroZone;
                    }
                    else
                    {
                        ControlZoneComboBox.SelectedItem = FEMRow.zone;
                    }
                }
                catch (Exception e)
                {
					PelreVikMain.AddException(e);
                }
                try
                {
                    // The reverse of FireDecision_CheckedChanged. A stored text that matches none
                    // of the three strings leaves all three buttons as they were.
                    if (FEMRow.fire_decision == "по двум датчикам в одном шлейфе")
                    {
                        FD2in1RadioButton.Checked = true;
                    }
                    else if (FEMRow.fire_decision == "по двум датчикам в разных шлейфах")
                    {
                        FD2in3RadioButton.Checked = true;
                    }
                    else if (FEMRow.fire_decision == DEFAULT_FIRE_DECISION)
                    {
                        FD2inAnyRadioButton.Checked = true;
                    }
                }
                catch (Exception e)
                {
					PelreVikMain.AddException(e);
                }
                try
                {
                    EquipmentConfirmCheckBox.Checked = FEMRow.wait_equipment_confirm;
                }
                catch (Exception e)
                {
					PelreVikMain.AddException(e);
                }
                try
                {
                    StartConfirmCheckBox.Checked = FEMRow.wait_start_confirm;
                }
                catch (Exception e)
                {
					PelreVikMain.AddException(e);
                }
                try
                {
                    #region Layout
                    // Gas devices hide the activation-on-reset controls and the timeWaitPt2
                    // spinner, and show the PT2 logic radio pair. Foam and water devices do the
                    // opposite.
                    if (Type == DEVICES.FEM_GAS)
                    {
                        ActivationOnResetCheckBox.Visible = false;
                        ActivationOnResetCheckBox.Enabled = false;
                        numericUpDown2.Visible = false;
                        numericUpDown2.Enabled = false;
                        label5.Visible = false;
                        groupBox3.Text = "";
                        label2.Visible = true;
                        rbPrimaryBallon.Visible = true;
                        rbStartReserve.Visible = true; 
                    }
                    else
                    {
                        ActivationOnResetCheckBox.Enabled = true;
                        ActivationOnResetCheckBox.Visible = true;
                        numericUpDown2.Enabled = true;
                        numericUpDown2.Visible = true;
                        label5.Visible = true;
                        label2.Visible = false;
                        rbPrimaryBallon.Visible = false;
                        rbStartReserve.Visible = false;
                    }
                    #endregion
                    ActivationOnResetCheckBox.Checked = FEMRow.activation_on_reset;
                }
                catch (Exception e)
                {
					PelreVikMain.AddException(e);
                }
                // If timeWaitPt2 cannot be read or shown, zero is written into the row and shown
                // instead.
                try
                {
                    numericUpDown2.Value = FEMRow.timeWaitPt2;
                }
                catch (Exception)
                {
                    FEMRow.timeWaitPt2 = 0;
                    numericUpDown2.Value = FEMRow.timeWaitPt2;
                }
                try
                {
                    // logic_of_operation_PT2 true means the start-reserve option; false means the
                    // primary option.
                    rbPrimaryBallon.Checked = ! FEMRow.logic_of_operation_PT2;                    
                    rbStartReserve.Checked = FEMRow.logic_of_operation_PT2;
                }
                catch (Exception e)
                {
					PelreVikMain.AddException(e);
                }
                try
                {
                    // NumericUpDown.Value throws ArgumentOutOfRangeException outside
                    // Minimum..Maximum. A stored value out of range is logged here, and the
                    // spinner keeps its current value.
                    StartConfirmTimeNumericUpDown.Value = FEMRow.wait_start_confirm_time;
                }
                catch (Exception e)
                {
					PelreVikMain.AddException(e);
                }
                try
                {
                    LoopResetTimeNumericUpDown.Value = FEMRow.reset_off_time;
                }
                catch (Exception e)
                {
					PelreVikMain.AddException(e);
                }
                try
                {
                    LoopIgnoreTimeNumericUpDown.Value = FEMRow.reset_ignore_time;
                }
                catch (Exception e)
                {
					PelreVikMain.AddException(e);
                }
                try
                {
                    TextTextBox.Text = FEMRow.text;
                }
                catch (Exception e)
                {
					PelreVikMain.AddException(e);
                }
                try
                {
                    cbTO.Checked = FEMRow.qweryTimeOut;
                    nudTO.Value = FEMRow.qweryTimeOutValue;
                }
                catch (Exception e)
                {
					PelreVikMain.AddException(e);
                }
                try
                {
                    // SelectedValue picks the item whose Text equals the stored string. The
                    // handler is attached only afterwards, so loading does not write the value
                    // back into the row.
                    cbManegmentTO.SelectedValue = FEMRow.Managment_TO;                   
                    this.cbManegmentTO.SelectedIndexChanged += new EventHandler(this.cbManegmentTO_SelectedIndexChanged);
                }
                catch (Exception e)
                {
					PelreVikMain.AddException(e);
                }
                try
                {
                    checkTO.Checked = FEMRow.DO_Managemrnt_TO;
                }
                catch (Exception e)
                {
					PelreVikMain.AddException(e);
                }
                try
                {
                    // The fixed power-reset text selects the default-power radio button, with its
                    // handler detached so the row is not rewritten while loading. Any other text
                    // is looked up in the combo box by value.
                    if (FEMRow.Fire_Equipment1 == "Сброс питания извещателей")
                    {
                        rbDefaultPower.CheckedChanged -= new EventHandler(this.rbDefaultPower_CheckedChanged);
                        rbDefaultPower.Checked = true;
                        rbPNZFire.Checked = false;
                        cbFireEquipment.SelectedIndex = 0;
                        rbDefaultPower.CheckedChanged += new EventHandler(this.rbDefaultPower_CheckedChanged);
                    }
                    else
                    {
                        cbFireEquipment.SelectedValue = FEMRow.Fire_Equipment1;
                    }
                    // Attached only now, after the stored Fire_Equipment1 has been shown, so later
                    // user changes are written to the row.
                    this.cbFireEquipment.SelectedIndexChanged += new EventHandler(this.cbFireEquipment_SelectedIndexChanged);
                }
                catch (Exception e)
                {
                    PelreVikMain.AddException(e);
                }
                // Walks the loop rows tied to this ph_mapt row through the dataset relation.
                // loop_number - 1 gives the checkbox number, so row 5 drives Loop4CheckBox.
                CfgDataSet.mapt_loopsRow[] loopsrows = FEMRow.Getmapt_loopsRows();
                foreach (CfgDataSet.mapt_loopsRow loopsrow in loopsrows)
                {
                    if (loopsrow.loop_number - 1 == 4)
                    {
                        try
                        {
                            Loop4CheckBox.Checked = loopsrow.enabled;
                            Loop4ReaskCheckBox.Checked = loopsrow.reask;
                            Loop4TextBox.Text = loopsrow.text;
                        }
                        catch (Exception e)
                        {
							PelreVikMain.AddException(e);
                        }
						try
						{
                            // Repairs a row whose two contact flags agree by flipping
                            // isnormalopen, so exactly one of them holds. Both false becomes
                            // normally open, and both true becomes normally closed; the radio pair
                            // then shows the repaired state.
                            if (loopsrow.isnormalopen == loopsrow.isnormalclosed) loopsrow.isnormalopen = !loopsrow.isnormalopen;
							cbNR1.Checked = loopsrow.isnormalopen;
							cbNZ1.Checked = ! cbNR1.Checked;

							// Barrier_on_a_loop is cleared in the row each time row 5 is loaded.
							loopsrow.Barrier_on_a_loop = false;

                            loopsrow.Barrier_on_a_loop = false;
                            Loop4ReaskCheckBox.Enabled = Loop4CheckBox.Checked;
                            Loop4TextBox.Enabled = Loop4CheckBox.Checked;

                            cbNR1.Enabled = Loop4CheckBox.Checked;
                            cbNZ1.Enabled = Loop4CheckBox.Checked;

						}
						catch (Exception e)
						{
							PelreVikMain.AddException(e);
						}
						continue;
                    }
                    if (loopsrow.loop_number - 1 == 5)
                    {
                        try
                        {
                            Loop5CheckBox.Checked = loopsrow.enabled;
                            Loop5ReaskCheckBox.Checked = loopsrow.reask;
                            Loop5TextBox.Text = loopsrow.text;
                        }
                        catch (Exception e)
                        {
							PelreVikMain.AddException(e);
                        }
                        try
                        {
                            if (loopsrow.isnormalopen == loopsrow.isnormalclosed) loopsrow.isnormalopen = !loopsrow.isnormalopen;
                            cbNR2.Checked = loopsrow.isnormalopen;
                            cbNZ2.Checked = ! cbNR2.Checked;

                            Loop5ReaskCheckBox.Enabled = Loop5CheckBox.Checked;
                            Loop5TextBox.Enabled = Loop5CheckBox.Checked;

                            cbNR2.Enabled = Loop5CheckBox.Checked;
                            cbNZ2.Enabled = Loop5CheckBox.Checked;
                        }
                        catch (Exception e)
                        {
							PelreVikMain.AddException(e);
                        }
						continue;
                    }
                    if (loopsrow.loop_number - 1 == 6)
                    {
                        try
                        {
                            Loop6CheckBox.Checked = loopsrow.enabled;
                            Loop6ReaskCheckBox.Checked = loopsrow.reask;
                            Loop6TextBox.Text = loopsrow.text;                           
                        }
                        catch (Exception e)
                        {
							PelreVikMain.AddException(e);
                        }
                        try
                        {
                            if (loopsrow.isnormalopen == loopsrow.isnormalclosed) loopsrow.isnormalopen = !loopsrow.isnormalopen;
                            cbNR3.Checked = loopsrow.isnormalopen;
                            cbNZ3.Checked = ! cbNR3.Checked;
                        }
                        catch (Exception e)
                        {
							PelreVikMain.AddException(e);
                        }
						try
						{
                            Loop6ReaskCheckBox.Enabled = Loop6CheckBox.Checked;
                            Loop6TextBox.Enabled = Loop6CheckBox.Checked;

                            cbNR3.Enabled = Loop6CheckBox.Checked;
                            cbNZ3.Enabled = Loop6CheckBox.Checked;

                            // With loop 6 enabled, cbTO and its label are active and nudTO follows
                            // cbTO. With loop 6 disabled, all three are switched off.
                            if (Loop6CheckBox.Checked) // Если разрешен
                            {
                                if (cbTO.Checked)
                                {
                                    cbTO.Enabled = lbTO.Enabled = nudTO.Enabled = true;
                                }
                                else
                                {
                                    cbTO.Enabled = lbTO.Enabled = true;
                                    nudTO.Enabled=false;
                                }

                            }
                            else
                            {
                                cbTO.Enabled = nudTO.Enabled = lbTO.Enabled = false;
                            }
						}
						catch (Exception e)
						{
							PelreVikMain.AddException(e);
						}
						continue;
                    }
                    if (loopsrow.loop_number - 1 == 7)
                    {
                        try
                        {
                            Loop7CheckBox.Checked = loopsrow.enabled;
                            Loop7TextBox.Text = loopsrow.text;
                        }
                        catch (Exception e)
                        {
							PelreVikMain.AddException(e);
                        }
						try
						{
						    if(loopsrow.isnormalopen == loopsrow.isnormalclosed) loopsrow.isnormalopen = !loopsrow.isnormalopen;
							cbNR4.Checked = loopsrow.isnormalopen;
							cbNZ4.Checked = ! cbNR4.Checked;

							Loop7TextBox.Enabled = Loop7CheckBox.Checked;

							cbNR4.Enabled = Loop7CheckBox.Checked;
							cbNZ4.Enabled = Loop7CheckBox.Checked;
						}
						catch (Exception e)
						{
							PelreVikMain.AddException(e);
						}
						continue;
					}
                    // Rows 9 and 10 have no continue, so after their blocks they also pass through
                    // the generic name lookup at the end of the loop. That lookup sets the same
                    // checkbox and text again.
                    if (loopsrow.loop_number - 1 == 8)
                    {
                        try
                        {
                            Loop8CheckBox.Checked = loopsrow.enabled;
                            Loop8TextBox.Text = loopsrow.text;
                            Loop8TextBox.Enabled = Loop8CheckBox.Checked;
                        }
                        catch (Exception e)
                        {
							PelreVikMain.AddException(e);
                        }
                    }
                    if (loopsrow.loop_number - 1 == 9)
                    {
                        try
                        {
                            Loop9CheckBox.Checked = loopsrow.enabled;
                            Loop9TextBox.Text = loopsrow.text;
                            Loop9TextBox.Enabled = Loop9CheckBox.Checked;
                        }
                        catch (Exception e)
                        {
							PelreVikMain.AddException(e);
                        }
                    }
                    if (loopsrow.loop_number - 1 == 10)
                    {
                        try
                        {
                            Loop10CheckBox.Checked = loopsrow.enabled;
                            Loop10TextBox.Text = loopsrow.text;
                            // While equipment confirmation is on, Loop10CheckBox is forced checked
                            // and locked, as EquipmentConfirmCheckBox_CheckedChanged does.
                            if(EquipmentConfirmCheckBox.Checked)
                            {
                                Loop10CheckBox.Checked = true;
                                Loop10CheckBox.Enabled = false;
                            }
                        }
                        catch (Exception e)
                        {
							PelreVikMain.AddException(e);
                        }
						try
						{
						    // For row 11 the repair flips isnormalclosed instead. Both false
						    // becomes normally closed and both true becomes normally open, which
						    // matches the row-11 default.
						    if(loopsrow.isnormalopen == loopsrow.isnormalclosed) loopsrow.isnormalclosed = !loopsrow.isnormalclosed;

							cbNR7.Checked = loopsrow.isnormalopen;
							cbNZ7.Checked = ! cbNR7.Checked;

							Loop10TextBox.Enabled = Loop10CheckBox.Checked;

							cbNR7.Enabled = Loop10CheckBox.Checked;
							cbNZ7.Enabled = Loop10CheckBox.Checked;
						}
						catch (Exception e)
						{
							PelreVikMain.AddException(e);
						}
						continue;
                    }
                    if (loopsrow.loop_number - 1 == 11)
                    {
                        try
                        {
                            Loop11CheckBox.Checked = loopsrow.enabled;
                            Loop11TextBox.Text = loopsrow.text;
                        }
                        catch (Exception e)
                        {
							PelreVikMain.AddException(e);
                        }
						try
						{
						    if(loopsrow.isnormalopen == loopsrow.isnormalclosed) loopsrow.isnormalopen = !loopsrow.isnormalopen;

							// Row 12 is shown through its normally-closed flag, unlike the other
							// pairs, which read isnormalopen. After the repair the two flags are
							// opposite, so either reading gives the same display.
							cbNZ8.Checked = loopsrow.isnormalclosed;
							cbNR8.Checked = ! cbNZ8.Checked;

                            loopsrow.Barrier_on_a_loop = false;

							Loop11TextBox.Enabled = Loop11CheckBox.Checked;

							cbNR8.Enabled = Loop11CheckBox.Checked;
							cbNZ8.Enabled = Loop11CheckBox.Checked;
						}
						catch (Exception e)
						{
							PelreVikMain.AddException(e);
						}
						continue;
                    }
                    try
                    {
                        // Any other row is matched to controls purely by name. A row with no
                        // matching control changes nothing.
                        Control[] findControl = this.Controls.Find("Loop" + (loopsrow.loop_number - 1).ToString() + "CheckBox", true);
						// For water devices, rows 2 and 3 are skipped, so Loop1CheckBox and
						// Loop2CheckBox stay as the Type setter left them.
						if (_type == DEVICES.FEM_WATER && ((loopsrow.loop_number == 2) || (loopsrow.loop_number == 3)))
						{
							continue;
						}
                        if (findControl != null && findControl.Length > 0)
                        {
                            CheckBox cb = findControl[0] as CheckBox;
                            cb.Checked = loopsrow.enabled;
                        }
                        findControl = this.Controls.Find("Loop" + (loopsrow.loop_number - 1).ToString() + "ReaskCheckBox", true);
                        if (findControl != null && findControl.Length > 0)
                        {
                            CheckBox cb = findControl[0] as CheckBox;
							cb.Checked = loopsrow.reask;
                        }
                        findControl = this.Controls.Find("Loop" + (loopsrow.loop_number - 1).ToString() + "TextBox", true);
                        if (findControl != null && findControl.Length > 0)
                        {
                            TextBox tb = findControl[0] as TextBox;
							tb.Text = loopsrow.text;
                        }
                    }
                    catch (Exception e)
                    {
						PelreVikMain.AddException(e);
                    }
                }
                try
                {
                    EvTimeNumericUpDown.Value = FEMRow.start_delay;
                }
                catch (Exception e)
                {
					PelreVikMain.AddException(e);
                }
                try
                {
                    StartPulsesDurationNumericUpDown.Value = FEMRow.start_duration;
                }
                catch (Exception e)
                {
					PelreVikMain.AddException(e);
                }
                try
                {
                    // A stored interval above the spinner's maximum is shown as that maximum,
                    // instead of throwing as an out-of-range Value would.
                    if (FEMRow.start_interval > StartPulsesIntervalNumericUpDown.Maximum)
                    {
                        StartPulsesIntervalNumericUpDown.Value = StartPulsesIntervalNumericUpDown.Maximum;
                    }
                    else
                    {
                        StartPulsesIntervalNumericUpDown.Value = FEMRow.start_interval;
                    }
                }
                catch (Exception e)
                {
					PelreVikMain.AddException(e);
                }
                try
                {
                    EqDurationNumericUpDown.Value = FEMRow.equipment_duration;
					// FEMExtinguishControl is refreshed from the spinners rather than the row, so
					// it shows the clamped interval.
					FEMExtinguishControl.EvacuationTime = (Byte)EvTimeNumericUpDown.Value;
					FEMExtinguishControl.EquipmentImpulseDuration = (Byte)EqDurationNumericUpDown.Value;
					FEMExtinguishControl.StartImpulseDuration = (Byte)StartPulsesDurationNumericUpDown.Value;
					FEMExtinguishControl.StartPulsesInterval = (int)StartPulsesIntervalNumericUpDown.Value;
                }
                catch (Exception e)
                {
					PelreVikMain.AddException(e);
                }
                // When the base class reports IsEForm, the TCP/IP fields are shown and loaded from
                // this address's tcp_ip row. Otherwise they are hidden.
                if (this.IsEForm)
                {
                    TcpInterfaceEnabled(true);
                    b_tcp_row = maptdata.tcp_ip.FindByaddress(fulladr);
                    SetTcpValue(ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, numericUpDown1, null);
                }
                else
                {
                    TcpInterfaceEnabled(false);
                }
            }
            catch (Exception ex)
            {
				PelreVikMain.AddException(ex);
            }
        }
		/// <summary>
		/// Shows or hides and enables or disables the three TCP/IP labels and the three address
		/// controls together. numericUpDown1 is not affected here.
		/// </summary>
		public void TcpInterfaceEnabled(Boolean enabl)
		{
		 e_label2.Visible = enabl;
		 e_label3.Visible = enabl;
		 e_label4.Visible = enabl;

		 ipAddressControl1.Visible = enabl;
		 ipMaskrdControl2.Visible = enabl;
		 ipMaskrdControl3.Visible = enabl;

		 ipAddressControl1.Enabled = enabl;
		 ipMaskrdControl2.Enabled = enabl;
		 ipMaskrdControl3.Enabled = enabl;
		}

		/// <summary>
		/// Removes every trailing asterisk from the title, which undoes SetChanges' marking.
		/// </summary>
		public void ResetChanges()
		{
			this.Text = this.Text.TrimEnd("*".ToCharArray());
		}

		/// <summary>
		/// Ensures the title ends in exactly one asterisk: "Name" becomes "Name*" and "Name*" stays
		/// "Name*". In standalone mode it also calls AcceptChanges, so the dataset keeps no pending
		/// row states after each edit.
		/// </summary>
		public void SetChanges()
		{
			try
			{
                this.Text = this.Text.TrimEnd("*".ToCharArray()) + "*";
				if (isindependent) maptdata.AcceptChanges();
			}
			catch(Exception ex)
			{
				PelreVikMain.AddException(ex);
			}
		}

        #region "Layout events"

        /// <summary>
        /// Dedicated handler for loop row 5. Besides logging, it enables the reask box, the text
        /// box and the cbNR1/cbNZ1 pair, then stores the enabled flag.
        /// </summary>
        private void Loop4CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (Loop4CheckBox.Checked)
                {
                    PelreVikMain.AddUserLogEntry("FEMForm: разрешена работа шлейфа " + Loop4CheckBox.Text);
                }
                else
                {
                    PelreVikMain.AddUserLogEntry("FEMForm: запрещена работа шлейфа " + Loop4CheckBox.Text);
                }

                Loop4ReaskCheckBox.Enabled = Loop4CheckBox.Checked;
                Loop4TextBox.Enabled = Loop4CheckBox.Checked;

                cbNR1.Enabled = Loop4CheckBox.Checked;
                cbNZ1.Enabled = Loop4CheckBox.Checked;

                // The literal 0 is an int, so this call resolves to the (int, Boolean, int)
                // overload that writes enabled. It does not reach the (int, Boolean, Boolean)
                // overload that writes the contact flags.
                ApplyChangesToLoop(4, Loop4CheckBox.Checked,0);
            }
            catch (Exception ex)
            {
				PelreVikMain.AddException(ex);
            }
        }
        private void Loop5CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (Loop5CheckBox.Checked)
                {
                    PelreVikMain.AddUserLogEntry("FEMForm: разрешена работа шлейфа " + Loop5CheckBox.Text);
                }
                else
                {
                    PelreVikMain.AddUserLogEntry("FEMForm: запрещена работа шлейфа " + Loop5CheckBox.Text);
                }

                Loop5ReaskCheckBox.Enabled = Loop5CheckBox.Checked;
                Loop5TextBox.Enabled = Loop5CheckBox.Checked;

                cbNR2.Enabled = Loop5CheckBox.Checked;
                cbNZ2.Enabled = Loop5CheckBox.Checked;

                ApplyChangesToLoop(5, Loop5CheckBox.Checked,0);
            }
            catch (Exception ex)
            {
				PelreVikMain.AddException(ex);
            }
        }
        /// <summary>
        /// Same pattern for loop row 7, plus the query-timeout controls: cbTO and its label follow
        /// the loop, and nudTO is enabled only when cbTO is also checked.
        /// </summary>
        private void Loop6CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (Loop6CheckBox.Checked)
                {
                    PelreVikMain.AddUserLogEntry("FEMForm: разрешена работа шлейфа " + Loop6CheckBox.Text);
                }
                else
                {
                    PelreVikMain.AddUserLogEntry("FEMForm: запрещена работа шлейфа " + Loop6CheckBox.Text);
                }

                Loop6ReaskCheckBox.Enabled = Loop6CheckBox.Checked;
                Loop6TextBox.Enabled = Loop6CheckBox.Checked;

                cbNR3.Enabled = Loop6CheckBox.Checked;
                cbNZ3.Enabled = Loop6CheckBox.Checked;

                cbTO.Enabled = Loop6CheckBox.Checked;
                lbTO.Enabled = Loop6CheckBox.Checked;

                if (Loop6CheckBox.Checked)
                {
                    if (cbTO.Checked)
                    {
                        nudTO.Enabled = true;
                    }
                }
                else
                {
                    // When the loop is disabled, nudTO and cbTO both become disabled.
                    nudTO.Enabled = cbTO.Enabled = Loop6CheckBox.Checked;                    
                }

                ApplyChangesToLoop(6, Loop6CheckBox.Checked, 0);
            }
            catch (Exception ex)
            {
				PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Each pair keeps its two boxes opposite. Checking cbNZ1 clears cbNR1; cbNR1's handler
        /// then sets cbNZ1 to true, which it already is, so no further event follows. Both handlers
        /// write isnormalclosed = cbNZ1 and isnormalopen = cbNR1 into row 5.
        /// </summary>
        private void cbNZ1_CheckedChanged(object sender, EventArgs e)
        {
            cbNR1.Checked = !cbNZ1.Checked;
            ApplyChangesToLoop(4, cbNZ1.Checked, cbNR1.Checked);
        }
        private void cbNR1_CheckedChanged(object sender, EventArgs e)
        {
            cbNZ1.Checked = ! cbNR1.Checked;
            ApplyChangesToLoop(4, cbNZ1.Checked, cbNR1.Checked);
        }

        /// <summary>
        /// Same pairing for loop row 6.
        /// </summary>
        private void cbNZ2_CheckedChanged(object sender, EventArgs e)
        {
            cbNR2.Checked = ! cbNZ2.Checked;
            ApplyChangesToLoop(5, cbNZ2.Checked, cbNR2.Checked);
        }
        private void cbNR2_CheckedChanged(object sender, EventArgs e)
        {
            cbNZ2.Checked = ! cbNR2.Checked;
			ApplyChangesToLoop(5, cbNZ2.Checked, cbNR2.Checked);
        }

        /// <summary>
        /// Same pairing for loop row 7.
        /// </summary>
        private void cbNZ3_CheckedChanged(object sender, EventArgs e)
        {
            cbNR3.Checked = ! cbNZ3.Checked;
            ApplyChangesToLoop(6, cbNZ3.Checked, cbNR3.Checked);
        }
        private void cbNR3_CheckedChanged(object sender, EventArgs e)
        {
            cbNZ3.Checked = ! cbNR3.Checked;
            ApplyChangesToLoop(6, cbNZ3.Checked, cbNR3.Checked);
        }

        /// <summary>
        /// Same pairing for loop row 8.
        /// </summary>
        private void cbNZ4_CheckedChanged(object sender, EventArgs e)
        {
			cbNR4.Checked = ! cbNZ4.Checked;
            ApplyChangesToLoop(7, cbNZ4.Checked, cbNR4.Checked);
        }
        private void cbNR4_CheckedChanged(object sender, EventArgs e)
        {
            cbNZ4.Checked = ! cbNR4.Checked;
            ApplyChangesToLoop(7, cbNZ4.Checked, cbNR4.Checked);
        }
        /// <summary>
        /// Same pairing for loop row 11, which belongs to Loop10CheckBox.
        /// </summary>
        private void cbNZ7_CheckedChanged(object sender, EventArgs e)
        {
            cbNR7.Checked = ! cbNZ7.Checked;
            ApplyChangesToLoop(10, cbNZ7.Checked, cbNR7.Checked);
        }
        private void cbNR7_CheckedChanged(object sender, EventArgs e)
        {
            cbNZ7.Checked = ! cbNR7.Checked;
            ApplyChangesToLoop(10, cbNZ7.Checked, cbNR7.Checked);
        }
        /// <summary>
        /// Same pairing for loop row 12, which belongs to Loop11CheckBox.
        /// </summary>
        private void cbNZ8_CheckedChanged(object sender, EventArgs e)
        {
            cbNR8.Checked = ! cbNZ8.Checked;
            ApplyChangesToLoop(11, cbNZ8.Checked, cbNR8.Checked);
        }
        private void cbNR8_CheckedChanged(object sender, EventArgs e)
        {
			cbNZ8.Checked = ! cbNR8.Checked;
            ApplyChangesToLoop(11, cbNZ8.Checked, cbNR8.Checked);
        }

		/// <summary>
		/// The Boolean-only overload writes reask into the row for loops 4 to 6, that is rows 5 to
		/// 7.
		/// </summary>
		private void Loop4ReaskCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			ApplyChangesToLoop(4, Loop4ReaskCheckBox.Checked);
		}

        private void Loop5ReaskCheckBox_CheckedChanged(object sender, EventArgs e)
        {
			ApplyChangesToLoop(5, Loop5ReaskCheckBox.Checked);
        }

        private void Loop6ReaskCheckBox_CheckedChanged(object sender, EventArgs e)
        {
			ApplyChangesToLoop(6, Loop6ReaskCheckBox.Checked);
        }

		/// <summary>
		/// Writes enabled into loop row num+1 and marks the form changed. num is the checkbox
		/// number, so 4 edits row 5. A missing row throws at the assignment and is logged.
		/// </summary>
		private void ApplyChangesToLoop(int num, Boolean enabled, int y)
		{
			try
			{
				if (maptdata == null)
					return;

				var loopRow = maptdata.mapt_loops.FindBymapt_addressloop_number(fulladr, (Byte)(num + 1));
				loopRow.enabled = enabled;
				SetChanges();
			}
			catch (Exception ex)
			{
				PelreVikMain.AddException(ex);
			}
		}

		/// <summary>
		/// Writes the loop text into row num+1. A missing row is logged the same way.
		/// </summary>
		private void ApplyChangesToLoop(int num, string text)
		{
			try
			{
				if (maptdata == null)
					return;

				var loopRow = maptdata.mapt_loops.FindBymapt_addressloop_number(fulladr, (Byte) (num + 1));
				loopRow.text = text;
				SetChanges();
			}
			catch (Exception ex)
			{
				PelreVikMain.AddException(ex);
			}
		}

		/// <summary>
		/// Writes the reask flag into row num+1.
		/// </summary>
		private void ApplyChangesToLoop(int num, Boolean reask)
		{
			try
			{
				if (maptdata == null)
					return;

				var loopRow = maptdata.mapt_loops.FindBymapt_addressloop_number(fulladr, (Byte) (num + 1));
				loopRow.reask = reask;
				SetChanges();
			}
			catch (Exception ex)
			{
				PelreVikMain.AddException(ex);
			}
		}
		/// <summary>
		/// Writes Barrier_on_a_loop into row num+1, using the same lookup and marking as the other
		/// loop writers.
		/// </summary>
		private void ApplyChangesEXBToLoop(int num, Boolean EXB)
		{
			try
			{
				if (maptdata == null)
					return;

				var loopRow = maptdata.mapt_loops.FindBymapt_addressloop_number(fulladr, (Byte) (num + 1));
				loopRow.Barrier_on_a_loop = EXB;
				SetChanges();
			}
			catch (Exception ex)
			{
				PelreVikMain.AddException(ex);
			}
		}


	    /// <summary>
	    /// Writes both contact flags exactly as given. The paired radio handlers pass opposite
	    /// values, which keeps the row consistent with the repair rule in UpdateData.
	    /// </summary>
	    private void ApplyChangesToLoop(int num, Boolean isNormalClosed, Boolean isNormalOpen)
	    {
		    try
		    {
			    if (maptdata == null)
				    return;

			    var loopRow = maptdata.mapt_loops.FindBymapt_addressloop_number(fulladr, (Byte) (num + 1));
			    loopRow.isnormalclosed = isNormalClosed;

				loopRow.isnormalopen = isNormalOpen;

                SetChanges();
		    }
		    catch (Exception ex)
		    {
                PelreVikMain.AddException(ex);
		    }
	    }


	    /// <summary>
	    /// Stores the text for loop row 5 through the text overload.
	    /// </summary>
	    private void Loop4TextBox_TextChanged(object sender, EventArgs e)
		{
			ApplyChangesToLoop(4, Loop4TextBox.Text);
		}
        #endregion

        /// <summary>
        /// Paired with rbStartReserve: each handler sets the other button to the opposite state and
        /// stores logic_of_operation_PT2 as rbStartReserve.Checked. Choosing the primary option
        /// unlocks Loop11CheckBox without changing its check state.
        /// </summary>
        private void rbPrimaryBallon_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (maptdata == null) return;

                CfgDataSet.ph_maptRow FEMRow = maptdata.ph_mapt.FindByaddress(fulladr);                
                this.rbStartReserve.Checked = ! this.rbPrimaryBallon.Checked;
                FEMRow.logic_of_operation_PT2 = this.rbStartReserve.Checked;
                SetChanges();

                Loop11CheckBox.Enabled = true;
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Choosing the start-reserve option forces Loop11CheckBox checked and locks it. Through
        /// Loop11CheckBox_CheckedChanged, that keeps loop row 12 enabled.
        /// </summary>
        private void rbStartReserve_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (maptdata == null) return;

                CfgDataSet.ph_maptRow FEMRow = maptdata.ph_mapt.FindByaddress(fulladr);                
                this.rbPrimaryBallon.Checked = !this.rbStartReserve.Checked;
                FEMRow.logic_of_operation_PT2 = this.rbStartReserve.Checked;
                SetChanges();

                Loop11CheckBox.Checked = true;
                Loop11CheckBox.Enabled = false;
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// cbFireEquipment is usable only while this button is checked. When it becomes checked,
        /// the selected entry's Text is stored as Fire_Equipment1; the guard returns leave the row
        /// unchanged when nothing is selected or no row exists.
        /// </summary>
        private void rbPNZFire_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                cbFireEquipment.Enabled = rbPNZFire.Checked;
                rbDefaultPower.Checked = !rbPNZFire.Checked;
                if (rbPNZFire.Checked == true)
                {
                    if (cbFireEquipment.SelectedItem == null) return;
                    if (cbFireEquipment.SelectedIndex == -1) return;
                    CfgDataSet.ph_maptRow FEMRow = maptdata.ph_mapt.FindByaddress(fulladr);
                    if (FEMRow == null) return;
                    FEMRow.Fire_Equipment1 = ((FireEventableNoticeItemHochiki)cbFireEquipment.SelectedItem).Text;
                    SetChanges();
                    PelreVikMain.AddUserLogEntry("FEMForm: изменилось включение реле\"Пожар/Оборудование1\" на " + FEMRow.Fire_Equipment1);
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// The opposite of rbPNZFire: it disables the list and stores the fixed power-reset text,
        /// which UpdateData recognises to select this button again.
        /// </summary>
        private void rbDefaultPower_CheckedChanged(object sender, EventArgs e)
        {
            try
            {                
                cbFireEquipment.Enabled = !rbDefaultPower.Checked;
                rbPNZFire.Checked = !rbDefaultPower.Checked;
                if (rbDefaultPower.Checked == true)
                {
                    CfgDataSet.ph_maptRow FEMRow = maptdata.ph_mapt.FindByaddress(fulladr);
                    if (FEMRow == null) return;
                    FEMRow.Fire_Equipment1 = "Сброс питания извещателей";
                    SetChanges();
                    PelreVikMain.AddUserLogEntry("FEMForm: изменилось включение реле\"Пожар/Оборудование1\" на " + FEMRow.Fire_Equipment1);
                }               
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Stores the selected entry's Text as Managment_TO, logs it and marks the form changed.
        /// The guards skip cleared selections and a missing row.
        /// </summary>
        private void cbManegmentTO_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {                
                if (cbManegmentTO.SelectedIndex == -1) return;
                if (cbManegmentTO.SelectedItem == null) return;
                if (maptdata == null) return;
                CfgDataSet.ph_maptRow FEMRow = maptdata.ph_mapt.FindByaddress(fulladr);
                if (FEMRow == null) return;
                FEMRow.Managment_TO = ((ManagmentToNotice)cbManegmentTO.SelectedItem).Text;
                SetChanges();
                PelreVikMain.AddUserLogEntry("FEMForm: изменилось включение реле\"управление ТО\" на " + FEMRow.Managment_TO);
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Stores the selected entry's Text as Fire_Equipment1. The guards at the top test
        /// cbManegmentTO's selection, not this combo box's.
        /// </summary>
        private void cbFireEquipment_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {           
                if (cbManegmentTO.SelectedIndex == -1) return;
                if (cbManegmentTO.SelectedItem == null) return;
                if (maptdata == null) return;
                CfgDataSet.ph_maptRow FEMRow = maptdata.ph_mapt.FindByaddress(fulladr);
                if (FEMRow == null) return;
                FEMRow.Fire_Equipment1 = ((FireEventableNoticeItemHochiki)cbFireEquipment.SelectedItem).Text;
                SetChanges();
                PelreVikMain.AddUserLogEntry("FEMForm: изменилось включение реле\"Пожар/Оборудование1\" на " + FEMRow.Fire_Equipment1);
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Same flow as NetActivationButton_Click, with the dialog in NOTIFICATION mode to pick
        /// activation zones. The merge back happens only on OK.
        /// </summary>
        private void NotificationButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (maptdata == null) return;

                PelreVikMain.AddUserLogEntry("FEMForm: изменение привязок к зонам");

                ZoneBindingForm ZoneBindingForm = new ZoneBindingForm();
                ZoneBindingForm.BlockMode = ZoneType.NOTIFICATION;
                ZoneBindingForm.BindMode = Type;
                ZoneBindingForm.DescriptionText = "Укажите зоны активации цепи ОП4\"Посейдон-Н-СП(Б)\" по адресу " + ZBUSBase.GetAddressString(fulladr);
                ZoneBindingForm.A2Address = fulladr;
                ZoneBindingForm.DeviceData.Merge(maptdata);
                ZoneBindingForm.DeviceData.AcceptChanges();
                if (ZoneBindingForm.ShowDialog() == DialogResult.OK)
                {
                    maptdata.Merge(ZoneBindingForm.DeviceData);
                    SetChanges();

                    PelreVikMain.AddUserLogEntry("FEMForm: подтверждение изменения привязок к зонам");
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }
        /// <summary>
        /// nudTO and its label follow cbTO before the null check, so they respond even while
        /// maptdata is null.
        /// </summary>
        private void cbTO_CheckedChanged(object sender, EventArgs e)
        {         
            nudTO.Enabled = lbTO.Enabled = cbTO.Checked;
            try
            {
                if (maptdata == null) return;
                CfgDataSet.ph_maptRow FEMRow = maptdata.ph_mapt.FindByaddress(fulladr);
                FEMRow.qweryTimeOut= cbTO.Checked ;
                SetChanges();
            }
            catch (Exception ex)
            {
				PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Stores the query-timeout value as a Byte. A value above 255 throws and is logged.
        /// </summary>
        private void nudTO_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (maptdata == null) return;

                CfgDataSet.ph_maptRow FEMRow = maptdata.ph_mapt.FindByaddress(fulladr);
                FEMRow.qweryTimeOutValue = (Byte)nudTO.Value;
                SetChanges();
            }
            catch (Exception ex)
            {
				PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// The log entry is written before the null check, so it appears even when no row can be
        /// updated.
        /// </summary>
        private void checkTO_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (checkTO.Checked)
                {
                    PelreVikMain.AddUserLogEntry("FEMForm: запрет на активацию реле включен " + checkTO.Text);
                }
                else
                {
                    PelreVikMain.AddUserLogEntry("FEMForm: запрет на активацию реле выключен " + checkTO.Text);
                }

                if (maptdata == null) return;
                CfgDataSet.ph_maptRow FEMRow = maptdata.ph_mapt.FindByaddress(fulladr);
                FEMRow.DO_Managemrnt_TO = checkTO.Checked;
                SetChanges();
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }


        #region "Настройки IP адреса"
        /// <summary>
        /// Each of the four TCP/IP fields creates a tcp_ip row keyed by fulladr the first time it
        /// loses focus without one. It then calls the base Work_Leave with its own index, 1 to 4,
        /// and later leaves reuse b_tcp_row.
        /// </summary>
        private void ipAddressControl1_Leave(object sender, EventArgs e)
        {
            if (b_tcp_row != null)
            {
                Work_Leave(1, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, numericUpDown1, null, sender, e);
                return;
            }
            else
            {
                // Work_Leave runs while the new row is still detached, and the row is added to
                // tcp_ip only afterwards.
                b_tcp_row = maptdata.tcp_ip.Newtcp_ipRow();
                b_tcp_row.address = fulladr;
                Work_Leave(1, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, numericUpDown1, null, sender, e);
                maptdata.tcp_ip.Addtcp_ipRow(b_tcp_row);
                return;
            }
        }

        private void ipMaskrdControl2_Leave(object sender, EventArgs e)
        {
            if (b_tcp_row != null)
            {
                Work_Leave(2, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, numericUpDown1, null, sender, e);
                return;
            }
            else
            {
                b_tcp_row = maptdata.tcp_ip.Newtcp_ipRow();
                b_tcp_row.address = fulladr;
                Work_Leave(2, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, numericUpDown1, null, sender, e);
                maptdata.tcp_ip.Addtcp_ipRow(b_tcp_row);
                return;
            }
        }

        private void ipMaskrdControl3_Leave(object sender, EventArgs e)
        {
            if (b_tcp_row != null)
            {
                Work_Leave(3, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, numericUpDown1, null, sender, e);
                return;
            }
            else
            {
                b_tcp_row = maptdata.tcp_ip.Newtcp_ipRow();
                b_tcp_row.address = fulladr;
                Work_Leave(3, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, numericUpDown1, null, sender, e);
                maptdata.tcp_ip.Addtcp_ipRow(b_tcp_row);
                return;
            }
        }
        private void numericUpDown1_Leave(object sender, EventArgs e)
        {
            if (b_tcp_row != null)
            {
                Work_Leave(4, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, numericUpDown1, null, sender, e);
                return;
            }
            else
            {
                b_tcp_row = maptdata.tcp_ip.Newtcp_ipRow();
                b_tcp_row.address = fulladr;
                Work_Leave(4, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, numericUpDown1, null, sender, e);
                maptdata.tcp_ip.Addtcp_ipRow(b_tcp_row);
                return;
            }
        }
        #endregion

        /// <summary>
        /// Only the third TCP/IP field has an Enter handler, which passes index 3 to the base
        /// Work_Enter.
        /// </summary>
        private void ipMaskrdControl3_Enter(object sender, EventArgs e)
        {
            Work_Enter(3, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, numericUpDown1, null, sender, e);
        }

        /// <summary>
        /// Stores the PT2 wait time, which UpdateData shows only for foam and water devices. A
        /// value above 255 throws and is logged.
        /// </summary>
        private void numericUpDown2_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (maptdata == null) return;

                CfgDataSet.ph_maptRow FEMRow = maptdata.ph_mapt.FindByaddress(fulladr);
                FEMRow.timeWaitPt2 = (Byte)numericUpDown2.Value;
                SetChanges();
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
                return;
            }
        }

	    /// <summary>
	    /// Logs the close and then disposes the form from inside its own closing event.
	    /// </summary>
	    private void FEMForm_FormClosing(object sender, FormClosingEventArgs e)
	    {
		    PelreVikMain.AddUserLogEntry("FEMForm: Закрытие формы");
		    Dispose(true);
	    }
    }
}
