/*
 * Wraps one configuration row for an input of an AM device as an editable object. The constructor
 * copies the row into properties, turning stored notice strings into numeric codes through
 * ZBUSBase and using zero or false when an optional column cannot be read. It then calls
 * LoadValidate, which checks the thresholds and norm against the lists allowed for the current
 * Type. Validate returns an error text or null. Save writes every property back into the same row,
 * turning codes back into notice strings.
 */
using System.Windows.Forms;

namespace PelreVik.Ver2_0
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ZBUS;

    class AmInput
    {
        /// <summary>
        /// The row this object reads from and writes to; both Validate and Save modify it in place.
        /// </summary>
        private readonly CfgDataSet.ph_amin_ioRow _row;
        private readonly UInt64 _amId;
        private bool _type;
        private byte _fireResetFlag;

        public byte Id { get; set; }

        /// <summary>
        /// A change of type clears both thresholds and the norm to 0, because Type selects which
        /// enum lists GetTresholdes, GetTresholdes1 and GetNorm accept.
        /// </summary>
        public bool Type
        {
            get { return _type; }
            set {
                if (_type != value)
                {
                    Threshold1 = 0;
                    Threshold2 = 0;
                    Norm = 0;
                }
                _type = value; }
        }
        /// <summary>
        /// 0 means disabled, 1 maps to isnormalclosed false and 2 to isnormalclosed true; Save
        /// applies the reverse mapping.
        /// </summary>
        public int Scheme { get; set; }

        public UInt16 Zone { get; set; }

        public int Threshold1 { get; set; }

        public int Threshold2 { get; set; }

        public int Norm { get; set; }

        public string Text { get; set; }

        public bool Recalc { get; set; }

        public byte OffPowerLenght { get; set; }

        public byte IgnoreTime { get; set; }

        public byte FireResetFlag { get { return _fireResetFlag; } set { _fireResetFlag = value; } }

        public bool HaveLoadErrors { get; set; }

        public AmInput(CfgDataSet indata, CfgDataSet.ph_amin_ioRow row, UInt64 amId)
        {
            _row = row;
            _amId = amId;
            Id = row.io_num;
            // Type is set while the thresholds are still 0, so the reset in its setter clears
            // nothing; the thresholds are read further down.
            Type = row.io_typ;
            try
            {
                // Reading a column that holds no value may throw. The catch also writes 0 back
                // into the row, so the column then holds a value.
                _fireResetFlag = row.fireResetFlag;
            }
            catch (Exception)
            {
                row.fireResetFlag = 0;
                _fireResetFlag = 0;
            }

            if (!row.enabled)
            {
                Scheme = 0;
            }
            else
            {
                Scheme = _row.isnormalclosed ? 2 : 1;
            }
            // DataTable.Select filters the zone table by number. If no zone row matches, Zone
            // becomes 0, which Validate rejects for an enabled input.
            var zones = (CfgDataSet.zones_fRow[]) indata.zones_f.Select(String.Format("(number = {0})", row.zone));
            if (zones.Length>0)
            {
                Zone = row.zone;
            }
            else
            {
                Zone = 0;
            }
            // Stored notice strings are turned into numeric codes here; LoadValidate then checks
            // these codes against the lists for the current Type.
            Threshold1 = (int)ZBUSBase.GetCodeByNoticeString(row.threshold1);
            Threshold2 = (int)ZBUSBase.GetCodeByNoticeString(row.threshold2);
            Norm = (int)ZBUSBase.GetCodeByNoticeString(row.norm);
            Text = row.text;
            try
            {
                // Recalc becomes true only when the column equals 1; any other value, or a failed
                // read, gives false.
                Recalc = (row.recalc==1?1:0) == 1;
            }
            catch (Exception)
            {
                Recalc = false;
            }

            try
            {
                OffPowerLenght = row.offPowerTime;
            }
            catch (Exception)
            {
                OffPowerLenght = 0;
            }

            try
            {
                IgnoreTime = row.timeIgnore;
            }
            catch (Exception)
            {
                IgnoreTime = 0;
            }

            // Runs last because it compares the loaded values against lists that depend on Type.
            LoadValidate();
            
        }

        /// <summary>
        /// Only an input with a non-zero scheme, that is an enabled one, can be edited.
        /// </summary>
        public bool CanEdit()
        {
            return Scheme != 0;
        }

        /// <summary>
        /// Each value that is not a key in its Type-dependent list is logged, reset to 0 and flags
        /// HaveLoadErrors. The Recalc check below re-reads the thresholds from the row strings, not
        /// from the properties that may just have been reset.
        /// </summary>
        public void LoadValidate()
        {
            var tresholds1 = GetTresholdes();
            // For example, with Type true the allowed keys are the FIRE_EVENTABLE_NOTICES_AMB
            // values; any other Threshold1 fails this test.
            if (tresholds1.All(keypairs => keypairs.Key != Threshold1))
            {
                Fenralin.Logging.Log.Add(String.Format("Устройство АМ под номером {0}. Значение порога1 {1} не соотвествует типу входа", StaticFunction.getAddressText(_amId), Threshold1));
                Threshold1 = 0;
                HaveLoadErrors = true;
            }
            var tresholds2 = GetTresholdes1();

            if (tresholds2.All(keypairs => keypairs.Key != Threshold2))
            {
                Fenralin.Logging.Log.Add(String.Format("Устройство АМ под номером {0}. Значение порога2 {1} не соотвествует типу входа", StaticFunction.getAddressText(_amId), Threshold2));
                Threshold2 = 0;
                HaveLoadErrors = true;
            }

            var norm = GetNorm();

            if (norm.All(keypairs => keypairs.Key != Norm))
            {
                Fenralin.Logging.Log.Add(String.Format("Устройство АМ под номером {0}. Значение нормы {1} не соотвествует типу входа", StaticFunction.getAddressText(_amId), Norm));
                Norm = 0;
                HaveLoadErrors = true;
            }

            if (Recalc)
            {
                    // A recalc needs at least one stored threshold to decode to FIRE_1. Otherwise
                    // the user is warned, the warning is logged, and Recalc and both time
                    // intervals are cleared.
                    if(ZBUSBase.GetCodeByNoticeString(_row.threshold1) != NOTICES.FIRE_1
                    && ZBUSBase.GetCodeByNoticeString(_row.threshold2) != NOTICES.FIRE_1
                 )
                {
                    MessageBox.Show(Form.ActiveForm, String.Format(" Устройство АМ {1} под номером {0}. Перезапроса не может быть задан при отсутствии тзвещения порога -Внимвние", StaticFunction.getAddressText(_amId), StaticFunction.getAddressText(_row.address)), "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Fenralin.Logging.Log.Add(String.Format("{2} Устройство АМ {1} под номером {0}. Перезапроса не может быть задан при отсутствии тзвещения порога заданы-{3} {4}", _amId, _row.address, "_DRV_WARNING_ ", _row.threshold1, _row.threshold2));
                    HaveLoadErrors = true;
                    OffPowerLenght = 0;
                    IgnoreTime = 0;
                    Recalc = false;
                }
            }
            else
            {
                // Without a recalc the off-power and ignore intervals must be zero; any non-zero
                // interval is reported and both are cleared.
                if (OffPowerLenght != 0 || IgnoreTime!=0)
                {
                    MessageBox.Show(Form.ActiveForm, String.Format(" Устройство АМ {1} под номером {0}. При отсутствии перезапроса заданы интервалы времени", _amId, _row.address), "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Fenralin.Logging.Log.Add(String.Format("{2} Устройство АМ {1} под номером {0}. При отсутствии перезапроса заданы интервалы времени", _amId, _row.address, "_DRV_WARNING_ "));
                    HaveLoadErrors = true;
                    OffPowerLenght = 0;
                    IgnoreTime = 0;
                }
            }
        }

        /// <summary>
        /// Returns null when the input may be saved, or the message to show otherwise. A disabled
        /// input (Scheme 0) always passes.
        /// </summary>
        public string Validate()
        {
            if (Scheme > 0)
            {
                if (Zone == 0)
                {
                    return "Не указана зона контроля входа " + Id + ".\r\nНевозможно сохранить данные.";
                }
                if (Recalc)
                {
                    // The current thresholds are copied into the row before the FIRE_1 check, so
                    // the row changes even if this method then returns an error.
                    _row.threshold1 = ZBUSBase.GetNoticeStringByCode((NOTICES)Threshold1);
                    _row.threshold2 = ZBUSBase.GetNoticeStringByCode((NOTICES)Threshold2);
                    if (ZBUSBase.GetCodeByNoticeString(_row.threshold1) != NOTICES.FIRE_1
                        && ZBUSBase.GetCodeByNoticeString(_row.threshold2) != NOTICES.FIRE_1
                        )
                    {
                        return "Не указана зона контроля входа " + Id + ".\r\nНевозможно сохранить данные.";
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Copies every property into the row. With Scheme 0 only enabled is cleared and
        /// isnormalclosed keeps its old value.
        /// </summary>
        public void Save()
        {
            _row.io_typ = Type;
            if (Scheme == 0)
            {
                _row.enabled = false;
            }
            else
            {
                _row.enabled = true;
                _row.isnormalclosed = Scheme != 1;
            }
            _row.zone = Zone;
            // Codes go back through GetNoticeStringByCode, the reverse of the
            // GetCodeByNoticeString conversion in the constructor.
            _row.threshold1 = ZBUSBase.GetNoticeStringByCode((NOTICES)Threshold1);
            _row.threshold2 = ZBUSBase.GetNoticeStringByCode((NOTICES)Threshold2);
            _row.fireResetFlag = FireResetFlag;
            _row.norm = ZBUSBase.GetNoticeStringByCode((NOTICES)Norm);
            _row.text = Text;
            _row.recalc = (byte) (Recalc ? 1 : 0);
            _row.offPowerTime = OffPowerLenght;
            _row.timeIgnore = IgnoreTime;
        }

        /// <summary>
        /// Key/text pairs 0, 1 and 2 for the fire reset flag choice, stored as the byte
        /// FireResetFlag.
        /// </summary>
        public static List<KeyValuePair<byte, string>> GetFireResetFlag()
        {
            return new List<KeyValuePair<byte, string>> 
            {
                new KeyValuePair<byte, string>(0, "Не задано"),
                new KeyValuePair<byte, string>(1, "Сброс пожаров"),
                new KeyValuePair<byte, string>(2, "Сброс пожаров произведен")
            };
        }

        /// <summary>
        /// The two input types: false and true, matching the Type property.
        /// </summary>
        public static List<KeyValuePair<bool, string>> GetTypes()
        {
            return new List<KeyValuePair<bool, string>> 
            {
                new KeyValuePair<bool, string>(false, "Информационный"),
                new KeyValuePair<bool, string>(true, "Пожарный")
            };
        }

        /// <summary>
        /// Scheme keys 0, 1 and 2, matching the mapping in the constructor and in Save.
        /// </summary>
        public static List<KeyValuePair<int, string>> GetSchemes()
        {
            return new List<KeyValuePair<int, string>> 
            {
                new KeyValuePair<int, string>(0, "-"),
                new KeyValuePair<int, string>(1, "НР"),
                new KeyValuePair<int, string>(2, "НЗ")
            };
        }
        /// <summary>
        /// Builds the allowed Threshold1 pairs from every value of the enum selected by Type. Each
        /// value is cast to int for the key and to NOTICES for its text. The list is sorted by
        /// text, so its order is alphabetical, not numeric.
        /// </summary>
        public List<KeyValuePair<int, string>> GetTresholdes()
        {
            var list = new List<KeyValuePair<int, string>>();
            var sourceList = Enum.GetValues(Type ? typeof(FIRE_EVENTABLE_NOTICES_AMB) : typeof(INF_EVENTABLE_NOTICES_AMB_DOP));
            for (var i = 0; i < sourceList.Length; i++)
            {
                var key = sourceList.GetValue(i);
                list.Add(new KeyValuePair<int, string>((int)key, ZBUSBase.GetNoticeStringByCode((NOTICES)key)));
            }
            list = list.OrderBy(x => x.Value).ToList();
            return list;
        }
        /// <summary>
        /// Same as GetTresholdes for Threshold2. A fire input uses the same enum, but an
        /// informational input uses the second informational enum.
        /// </summary>
        public List<KeyValuePair<int, string>> GetTresholdes1()
        {
            var list = new List<KeyValuePair<int, string>>();
            var sourceList = Enum.GetValues(Type ? typeof(FIRE_EVENTABLE_NOTICES_AMB) : typeof(INF_EVENTABLE_NOTICES_AMB_DOP2));
            for (var i = 0; i < sourceList.Length; i++)
            {
                var key = sourceList.GetValue(i);
                list.Add(new KeyValuePair<int, string>((int)key, ZBUSBase.GetNoticeStringByCode((NOTICES)key)));
            }
            list = list.OrderBy(x => x.Value).ToList();
            return list;
        }

        /// <summary>
        /// Builds the allowed Norm pairs the same way, from the norm enum for a fire input or the
        /// informational norm enum otherwise, sorted by text.
        /// </summary>
        public List<KeyValuePair<int, string>> GetNorm()
        {
            var list = new List<KeyValuePair<int, string>>();
            var sourceList = Enum.GetValues(Type ? typeof(NORM_EVENTABLE_NOTICES_AMB) : typeof(INF_EVENTABLE_NOTICES_AMB_DOP_N));
            for (var i = 0; i < sourceList.Length; i++)
            {
                var key = sourceList.GetValue(i);
                list.Add(new KeyValuePair<int, string>((int)key, ZBUSBase.GetNoticeStringByCode((NOTICES)key)));
            }
            list = list.OrderBy(x => x.Value).ToList();
            return list;
        }
    }
}
