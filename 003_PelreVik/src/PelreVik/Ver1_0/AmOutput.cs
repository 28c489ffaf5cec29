/*
 * Wraps one AM output row from the configuration dataset, holding its activation and deactivation
 * as numeric notice codes and writing them back as notice strings on Save. The constructor loads
 * the row and then calls LoadValidate, which checks both codes against the allowed lists, logs
 * each mismatch, resets the bad value and sets HaveLoadErrors. Activation codes 1 to 63 count as
 * faults, and for those the only allowed deactivation is EVENT_FAULT_RESET.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZBUS;

namespace PelreVik.Ver1_0
{
    internal class AmOutput
    {
        private readonly CfgDataSet.ph_amout_ioRow _row;
        private int _delay;
        private int _duration;
        private int _activation;
        private readonly UInt64 _amId;

        public byte Id { get; set; }
        public int Activation {
            get { return _activation; } set { 
                // Deactivation is recomputed only when the fault status flips. For example, going
                // from 0 to 5 sets it to the fault-reset code, the only entry in the fault list,
                // and going from 5 to 70 sets it to 0.
                bool oldFault = IsFault();
                _activation = value;
                if (IsFault() != oldFault)
                {
                    Deactivation =
                        IsFault() ? GetDeactivations().First().Key : (int) 0;
                }
            }
        }
        public int Deactivation { get; set; }
        public int Delay
        {
            get { return _delay; }
            set
            {
                // Clamping to 0xffff keeps Save's Convert.ToUInt16 within range for large values.
                if (value > 0xffff)
                    value = 0xffff;
                _delay = value; 
            }
        }
        public int Duration
        {
            get { return _duration; }
            set
            {
                if (value > 0xffff)
                    value = 0xffff;
                _duration = value;
            }
        }
        public bool HaveLoadErrors { get; set; }
        public string Text { get; set; }

        public AmOutput(CfgDataSet.ph_amout_ioRow row, UInt64 amId)
        {
            _row = row;
            Id = row.io_num;
            _amId = amId;
            // Activation is assigned before Deactivation, so any Deactivation the Activation
            // setter computes here is replaced by the row's own value on the next line.
            Activation = (int)ZBUSBase.GetCodeByNoticeString(row.activation);
            Deactivation = (int)ZBUSBase.GetCodeByNoticeString(row.deactivation);
            Delay = row.delay;
            Duration = row.duration;
            Text = row.text;
            LoadValidate();
        }

        public bool CanEdit()
        {
            // An activation of 0 marks the output as not editable, and LoadValidate sets this
            // value when the loaded activation is invalid.
            return Activation != 0;
        }
        public void LoadValidate()
        {
            var activations = GetActivations();
            if (activations.All(keypairs => keypairs.Key != Activation))
            {
                Fenralin.Logging.Log.Add(string.Format("Устройство АМ под номером {0}. Значение включения {1} не соотвествует типу выхода", _amId, Activation));
                Activation = 0;
                HaveLoadErrors = true;
            }
            var deactivations = GetDeactivations();
            if (deactivations.All(keypairs => keypairs.Key != Deactivation))
            {
                Fenralin.Logging.Log.Add(string.Format("Устройство АМ под номером {0}. Значение выключения {1} не соотвествует типу выхода", _amId, Deactivation));
                // This applies the same fallback as the Activation setter: the first fault
                // deactivation for fault activations, otherwise 0.
                Deactivation = IsFault() ? GetDeactivations().First().Key : (int)0;
                HaveLoadErrors = true;
            }
        }
        public bool IsFault()
        {
            return Activation >= 1 &&
                   Activation <= 63;
        }
        public void Save()
        {
            _row.activation = ZBUSBase.GetNoticeStringByCode((NOTICES) Activation);
            _row.deactivation = ZBUSBase.GetNoticeStringByCode((NOTICES) Deactivation);
            _row.delay = Convert.ToUInt16(Delay);
            _row.duration = Convert.ToUInt16(Duration);
            _row.text = Text;
        }


        public static List<KeyValuePair<int, string>> GetActivations()
        {
            var list = GetEnemList(Enum.GetValues(typeof (FIRE_EVENTABLE_NOTICES_OUT)));
            // The list is sorted by display text rather than by code, so First() in
            // GetDeactivations returns the alphabetically first entry.
            list = list.OrderBy(x => x.Value).ToList();
            return list;
        }
        public List<KeyValuePair<int, string>> GetDeactivations()
        {
            if (IsFault())
            {
                var list = GetEnemList(new[] {NOTICES.EVENT_FAULT_RESET});
                list = list.OrderBy(x => x.Value).ToList();
                return list;
            }
            {
                var list = GetEnemList(Enum.GetValues(typeof (FIRE_EVENTABLE_NOTICES_OUT)));
                list = list.OrderBy(x => x.Value).ToList();
                return list;
            }
        }

        public static List<KeyValuePair<int, string>> GetEnemList(Array ar)
        {
            var list = new List<KeyValuePair<int, string>>();
            for (int i = 0; i < ar.Length; i++)
            {
                int key = (int)ar.GetValue(i);
                list.Add(new KeyValuePair<int, string>(key, ZBUSBase.GetNoticeStringByCode((NOTICES)key)));
            }
            return list;
        }
    }
}
