/*
 * Holds the editable settings of one output of an AM device, loaded from a configuration row and
 * written back to it. The constructor turns the row's notice strings into numeric codes through
 * ZBUSBase and keeps each code only when it belongs to its allowed set. It then calls
 * LoadValidate, which checks the activation and deactivation codes against the lists the Get
 * methods build. The activation code decides which other lists apply: codes 0x01–0x3F allow only
 * the fault reset as deactivation, 0x94 allows only the reset-to-end and also narrows both message
 * lists. Save converts the codes back to strings and stores the settings in the same row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZBUS;

namespace PelreVik.Ver2_0
{
    class AmOutput
    {
        private AMOutputForm parent;
        /// <summary>
        /// The row read by the constructor and overwritten by Save; edits live only in the
        /// properties until Save is called.
        /// </summary>
        private readonly CfgDataSet.ph_amout_ioRow _row;

        /// <summary>
        /// Taken from row.io_num; Save never writes it back.
        /// </summary>
        public byte Id
        {
            get;
            set;
        }

        /// <summary>
        /// Read from control_overload; it is true when that column cannot be read.
        /// </summary>
        public bool FlagK
        {
            get;
            set;
        }

        public ushort ZoneK
        {
            get { return _zone; }
            set { _zone = value; }
        }
        private ushort _zone;

        public ushort ZoneOff
        {
            get { return _zoneOff; }
            set { _zoneOff = value; }
        }
        private ushort _zoneOff;
        
        /// <summary>
        /// The setter keeps DeactivationC consistent with the activation category (fault,
        /// reset-to-end or other). For example, going from 0x05 to 0x94 leaves the fault range and
        /// enters reset-to-end, so DeactivationC becomes the reset-to-end code. Going from 0x05 to
        /// 0x06 stays a fault, so DeactivationC is kept.
        /// </summary>
        public int ActivationC
        {
            get { return _activationC; }
            set
            {
                bool wasFault = IsFault();
                bool wasTORest = IsTOReset();
                _activationC = value;
                // Only a change of category touches DeactivationC, so a deactivation the user
                // picked survives a change within the same category.
                if (wasFault != IsFault() || wasTORest != IsTOReset())
                {
                    // In both the fault and the reset-to-end cases GetDeactivationsC returns a
                    // one-entry list, so First yields that single allowed code.
                    if (IsFault())
                        DeactivationC = GetDeactivationsC().First().Key;
                    else if (IsTOReset())
                        DeactivationC = GetDeactivationsC().First().Key;
                    else
                        DeactivationC = 0;
                }
            }
        }
        private int _activationC;

        public int DeactivationC
        {
            get { return _deactivationC; }
            set { _deactivationC = value; }
        }
        private int _deactivationC;

        /// <summary>
        /// ActivationM and DeactivationM are filtered in the constructor but not rechecked by
        /// LoadValidate.
        /// </summary>
        public int ActivationM
        {
            get { return _activationM; }
            set { _activationM = value; }
        }
        private int _activationM;

        public int DeactivationM { get; set; }


        /// <summary>
        /// Delay and Duration cap values at 65535 so that Save's Convert.ToUInt16 does not overflow
        /// on large values; for example, 70000 is stored as 65535.
        /// </summary>
        public int Delay
        {
            get { return _delay; }
            set 
            {
                if (value > 65535)
                {
                    value = 65535;
                }
                _delay = value; 
            }
        }
        private int _delay;

        public int Duration
        {
            get { return _duration; }
            set 
            {
                if (value > 65535)
                {
                    value = 65535;
                }
                _duration = value;
            }
        }
        private int _duration;


        private readonly ulong _amId;

        private uint _modver;

        /// <summary>
        /// Set by LoadValidate whenever it replaces a loaded value; nothing in this class clears
        /// it.
        /// </summary>
        public bool HaveLoadErrors { get; set; }

        public string Text { get; set; }

        public AmOutput(AMOutputForm p, CfgDataSet.ph_amout_ioRow row, ulong amId, uint modver)
        {
            parent = p;
            _row = row;
            Id = row.io_num;
            _amId = amId;
            _modver = modver;

            _zoneOff = 0;

            // Any failure is passed to PelreVikMain.AddException. Properties assigned after the
            // failing step keep their defaults.
            try
            {
                // A row string is accepted only when its code is a named member of
                // FIRE_EVENTABLE_NOTICES_OUT_AM; otherwise ActivationC stays 0.
                ActivationC = 0;
                if (row.activation != null && row.activation.Length > 0)
                {
                    if (Enum.IsDefined(typeof(FIRE_EVENTABLE_NOTICES_OUT_AM), (FIRE_EVENTABLE_NOTICES_OUT_AM)ZBUSBase.GetCodeByNoticeString(row.activation)))
                    {
                        ActivationC = (int)ZBUS.ZBUSBase.GetCodeByNoticeString(row.activation);
                    }
                }

                // DeactivationC is read after ActivationC because the ActivationC setter may
                // already have rewritten it. Zeroing it here discards that value before the row is
                // read.
                DeactivationC = 0;
                if (row.deactivation != null && row.deactivation.Length > 0)
                {
                    // The fault reset and the reset-to-end are accepted whatever the activation
                    // is; LoadValidate later rejects a pairing that does not match the activation
                    // category.
                    if (ZBUSBase.GetCodeByNoticeString(row.deactivation) == NOTICES.EVENT_FAULT_RESET)
                    {
                        DeactivationC = (int)ZBUS.ZBUSBase.GetCodeByNoticeString(row.deactivation);
                    }
                    else if (ZBUSBase.GetCodeByNoticeString(row.deactivation) == NOTICES.EVENT_RESET_TO_END)
                    {
                        DeactivationC = (int)ZBUS.ZBUSBase.GetCodeByNoticeString(row.deactivation);
                    }
                    else if (Enum.IsDefined(typeof(FIRE_EVENTABLE_NOTICES_OUT1_AM), (FIRE_EVENTABLE_NOTICES_OUT1_AM)ZBUSBase.GetCodeByNoticeString(row.deactivation)))
                    {
                        DeactivationC = (int)ZBUS.ZBUSBase.GetCodeByNoticeString(row.deactivation);
                    }
                
                }

                ActivationM = 0;
                // Besides members of AM_EVENTABLE_NOTICES_OUT, GA_STOP and OUTPUT_ACTIVE are
                // accepted, matching the list GetActivationsM offers for activation 0x94.
                if (row.activationMessage != null && row.activationMessage.Length > 0)
                {
                    if (Enum.IsDefined(typeof(AM_EVENTABLE_NOTICES_OUT), (AM_EVENTABLE_NOTICES_OUT)ZBUSBase.GetCodeByNoticeString(row.activationMessage)))
                    {
                        ActivationM = (int)ZBUS.ZBUSBase.GetCodeByNoticeString(row.activationMessage);
                    }

                    if (NOTICES.EVENT_GA_STOP == ZBUSBase.GetCodeByNoticeString(row.activationMessage))
                    {
                        ActivationM = (int)ZBUSBase.GetCodeByNoticeString(row.activationMessage);
                    }
                    if (NOTICES.EVENT_OUTPUT_ACTIVE == ZBUSBase.GetCodeByNoticeString(row.activationMessage))
                    {
                        ActivationM = (int)ZBUSBase.GetCodeByNoticeString(row.activationMessage);
                    }
                }

                DeactivationM = 0;
                if (row.deactivationMessage != null && row.deactivationMessage.Length > 0)
                {
                    if (Enum.IsDefined(typeof(AM_EVENT_FAULT_RESET), (AM_EVENT_FAULT_RESET)ZBUSBase.GetCodeByNoticeString(row.deactivationMessage)))
                    {
                        DeactivationM = (int)ZBUS.ZBUSBase.GetCodeByNoticeString(row.deactivationMessage);
                    }

                    if (NOTICES.EVENT_GA_STOP == ZBUSBase.GetCodeByNoticeString(row.deactivationMessage))
                    {
                        DeactivationM = (int)ZBUSBase.GetCodeByNoticeString(row.deactivationMessage);
                    }
                    if (NOTICES.EVENT_OUTPUT_ACTIVE == ZBUSBase.GetCodeByNoticeString(row.deactivationMessage))
                    {
                        DeactivationM = (int)ZBUSBase.GetCodeByNoticeString(row.deactivationMessage);
                    }
                }

                Delay = row.delay;
                Duration = row.duration;

                Text = row.text;
                
                FlagK = true;
                // Typed DataSet getters throw when the column holds DBNull. Each catch supplies a
                // default instead: overload control on, both zones 0.
                try
                {
                    FlagK = row.control_overload;
                }
                catch (Exception)
                {
                    FlagK = true;
                }

                try
                {
                    ZoneK = row.controlZone;
                }
                catch (Exception)
                {
                    ZoneK = 0;
                }
                try
                {
                    ZoneOff = (byte)row.offZone;
                }
                catch (Exception)
                {
                    ZoneOff = 0;
                }

                // LoadValidate runs last because the deactivation list it checks against depends
                // on the final ActivationC.
                LoadValidate();
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Editing is offered only once an activation code is chosen.
        /// </summary>
        public bool CanEdit()
        {
            return ActivationC != 0;
        }

        /// <summary>
        /// Any code missing from its allowed list is logged with the device id and that code,
        /// reset, and flagged in HaveLoadErrors.
        /// </summary>
        public void LoadValidate()
        {
            List<KeyValuePair<int, string>> ac = GetActivationsC();
            if (ac.All(keypairs => keypairs.Key != ActivationC))
            {
                Fenralin.Logging.Log.Add(String.Format("Устройство АМ под номером {0}. Значение включения {1} не соотвествует типу выхода", _amId, ActivationC));
                // This assignment goes through the setter. If the old code was a fault or 0x94,
                // DeactivationC is already set to 0 before the check below.
                ActivationC = 0;
                HaveLoadErrors = true;
            }
            
            List<KeyValuePair<int, string>> dc = GetDeactivationsC();
            if (dc.All(keypairs => keypairs.Key != DeactivationC))
            {
                Fenralin.Logging.Log.Add(String.Format("Устройство АМ под номером {0}. Значение выключения {1} не соотвествует типу выхода", _amId, DeactivationC));
                // Falls back to the single required reset code for fault and reset-to-end
                // activations, and to 0 otherwise.
                DeactivationC = IsFault() || IsTOReset() ? GetDeactivationsC().First().Key : 0;
                HaveLoadErrors = true;
            }
        }

        public bool IsFault()
        {
            // Example: 0x3F counts as a fault, while 0x40 and 0 do not.
            return ActivationC >= 0x01 && ActivationC <= 0x3F;
        }

        public bool IsTOReset()
        {
            bool flag = false;
            // 0x94 is the same code that GetActivationsM and GetDeactivationsM test to narrow the
            // message lists.
            if (ActivationC == 0x94)
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// Codes are stored as notice strings, the reverse of the constructor's
        /// GetCodeByNoticeString conversions.
        /// </summary>
        public void Save()
        {
            _row.activation = ZBUSBase.GetNoticeStringByCode((NOTICES)ActivationC);
            _row.deactivation = ZBUSBase.GetNoticeStringByCode((NOTICES)DeactivationC);

            _row.delay = Convert.ToUInt16(Delay);
            _row.duration = Convert.ToUInt16(Duration);

            _row.text = Text;
            // ZoneOff and ZoneK are narrowed to byte for the row. In the default unchecked context
            // only the low byte is kept, for example 300 becomes 44.
            _row.offZone = (byte)ZoneOff;

            _row.activationMessage = ZBUSBase.GetNoticeStringByCode((NOTICES)ActivationM);
            _row.deactivationMessage = ZBUSBase.GetNoticeStringByCode((NOTICES)DeactivationM);
            _row.control_overload = FlagK;
            _row.controlZone = (byte)ZoneK;
        }

        /// <summary>
        /// Static because the activation choices do not depend on the instance. Like every list
        /// here, it is sorted by display string, not by code.
        /// </summary>
        public static List<KeyValuePair<int, string>> GetActivationsC()
        {
            List<KeyValuePair<int, string>> list;
            list = AmOutput.GetEnemList(Enum.GetValues(typeof(FIRE_EVENTABLE_NOTICES_OUT_AM)));
            list = list.OrderBy(x => x.Value).ToList();

            return list;
        }

        /// <summary>
        /// Fault activations get only the fault reset and 0x94 gets only the reset-to-end. Every
        /// other activation gets the members of FIRE_EVENTABLE_NOTICES_OUT1_AM.
        /// </summary>
        public List<KeyValuePair<int, string>> GetDeactivationsC()
        {
            if (IsFault())
            {
                List<KeyValuePair<int, string>> list;
                list = AmOutput.GetEnemList(new NOTICES[] {NOTICES.EVENT_FAULT_RESET});
                list = list.OrderBy(x => x.Value).ToList();
                return list;
            }

            if (IsTOReset())
            {
                List<KeyValuePair<int, string>> list;
                list = AmOutput.GetEnemList(new NOTICES[] { NOTICES.EVENT_RESET_TO_END });
                list = list.OrderBy(x => x.Value).ToList();
                return list;
            }

            List<KeyValuePair<int, string>> l;
            l = AmOutput.GetEnemList(Enum.GetValues(typeof(FIRE_EVENTABLE_NOTICES_OUT1_AM)));
            l = l.OrderBy(x => x.Value).ToList();
            return l;
        }

        public List<KeyValuePair<int, string>> GetActivationsM()
        {
            if (ActivationC == 0x94)//AM console STOP_Zone
            {
                List<KeyValuePair<int, string>> listAC;
                // The list includes the zero code alongside GA_STOP and OUTPUT_ACTIVE.
                listAC = AmOutput.GetEnemList(new NOTICES[] { default(NOTICES), NOTICES.EVENT_GA_STOP, NOTICES.EVENT_OUTPUT_ACTIVE });
                listAC = listAC.OrderBy(x => x.Value).ToList();
                return listAC;
            }
            else
            {
                List<KeyValuePair<int, string>> list;
                list = AmOutput.GetEnemList(Enum.GetValues(typeof(AM_EVENTABLE_NOTICES_OUT)));
                list = list.OrderBy(x => x.Value).ToList();
                return list;
            }
        }

        public List<KeyValuePair<int, string>> GetDeactivationsM()
        {
            if (ActivationC == 0x94)//AM console STOP_Zone
            {
                List<KeyValuePair<int, string>> listAC;
                listAC = AmOutput.GetEnemList(new NOTICES[] { default(NOTICES), NOTICES.EVENT_GA_STOP, NOTICES.EVENT_OUTPUT_ACTIVE });
                listAC = listAC.OrderBy(x => x.Value).ToList();
                return listAC;
            }
            else
            {
                List<KeyValuePair<int, string>> list;
                // Outside 0x94 the deactivation messages come from the AM_EVENT_FAULT_RESET enum.
                list = AmOutput.GetEnemList(Enum.GetValues(typeof(AM_EVENT_FAULT_RESET)));
                list = list.OrderBy(x => x.Value).ToList();
                return list;
            }
        }

        /// <summary>
        /// Builds pairs of a numeric code and its notice string, in the order of the input array;
        /// callers do the sorting.
        /// </summary>
        public static List<KeyValuePair<int, string>> GetEnemList(Array ar)
        {
            List<KeyValuePair<int, string>> list = new List<KeyValuePair<int, string>>();
            for (int i = 0; i < ar.Length; i++)
            {
                int key = (int)ar.GetValue(i);
                list.Add(new KeyValuePair<int, string>(key, ZBUSBase.GetNoticeStringByCode((NOTICES)key)));
            }
            return list;
        }
    }
}
