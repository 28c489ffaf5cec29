/*
 * Device with one input loop and one output loop, decoded from a single status byte. SetState
 * clears both loops, reads the test, sabotage and relay flags, and lets SetExternalPowerStatus
 * mark the output loop. It then adds a relay fault, maps three bits to the input loop condition
 * and ends with SetCommonState. SetCommonState folds the loop states, the test flag and external
 * power into OKStatus.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Fenralin.KAUConfig.Controls.Enums;
using UniLib.Enums;
using BitArray = System.Collections.BitArray;

namespace Fenralin.KAUConfig.Controls.Classes.Structure.Devices
{
    public class MAKSU : Device
    {
        #region Переменные

        private bool? _isRelayOn;

        private bool? _sabotage;

        public ObservableCollection<Loop> Loops { get; set; }

        public bool? IsRelayOn
        {
            get { return _isRelayOn; }
            private set
            {
                _isRelayOn = value;
                OnPropertyChanged("IsRelayOn");
            }
        }

        public bool? Sabotage
        {
            get { return _sabotage; }
            private set
            {
                _sabotage = value;
                OnPropertyChanged("Sabotage");
            }
        }

        #endregion

        public override void SetExternalPowerStatus(bool epStatus)
        {
            // Only output loops carry the power mark, and the old mark is removed first so the
            // loop shows just the current call's result.
            foreach (var l in Loops.Where(x => x.LoopType == ELoopType.Exit))
            {
                l.States.Remove(EState.NoneExternalPower);
                if (epStatus)
                {
                    l.States.Remove(EState.OK);
                    l.States.Add(EState.NoneExternalPower);
                }
                // An emptied loop gets OK back only once TestStatus is known, so before the first
                // SetState the loop stays empty.
                if (!l.States.Any() && TestStatus != null) l.States.Add(EState.OK);
            }
            base.SetExternalPowerStatus(epStatus);
        }

        /// <summary>
        /// Инициализация для устройства "Модуль Адресного Контроля и Сигнально-Пускового устройства"
        /// </summary>
        public MAKSU()
        {
            Type = EAUType.MAKSU;
            IsRelayOn = null;
            Loops = new ObservableCollection<Loop>
                                {
                                    new Loop(0, "Вход 1", ELoopType.Enter),
                                    new Loop(1, "Выход 1", ELoopType.Exit),
                                };
            Loops.CollectionChanged += LoopsOnCollectionChanged;
        }

        public override void SetState(byte? b1, byte? b2, byte? b3)
        {
            if (b1 == null) return;
            var a = new BitArray(new[] { b1.Value });
            foreach (var l in Loops)
            {
                l.States.Clear();
            }
            // These flags are active-low: a cleared bit 0, 4 or 7 makes test, sabotage or relay-on
            // true.
            TestStatus = !a[0];
            Sabotage = !a[4];
            IsRelayOn = !a[7];

            // With bit 5 set, SetExternalPowerStatus(false) puts OK on the still empty output
            // loop, because TestStatus was already set just above.
            if (!a[5])
            {
                Loops[1].States.Add(EState.NoneExternalPower);
                SetExternalPowerStatus(true);
            }
            else SetExternalPowerStatus(false);
            // Bit 6 clear swaps the output loop's OK for RelayError.
            if (!a[6])
            {
                Loops[1].States.Remove(EState.OK);
                Loops[1].States.Add(EState.RelayError);
            }
            if (!Loops[1].States.Any()) Loops[1].States.Add(EState.OK);

            // Bits 3, 2 and 1 read 101 for break, 011 for threshold 1, 001 for threshold 2, 110
            // for short circuit and 111 for OK. The values 000, 010 and 100 add nothing, so the
            // loop stays empty and SetCommonState skips it.
            if (a[3] && !a[2] && a[1]) Loops[0].States.Add(EState.Break);
            if (!a[3] && a[2] && a[1]) Loops[0].States.Add(EState.Treshold1);
            if (!a[3] && !a[2] && a[1]) Loops[0].States.Add(EState.Treshold2);
            if (a[3] && a[2] && !a[1]) Loops[0].States.Add(EState.ShortCircuit);
            if (a[3] && a[2] && a[1]) Loops[0].States.Add(EState.OK);

            SetCommonState();
        }

        public override void SetCommonState()
        {
            bool? ok = TestStatus;
            if (ok != null) ok = !ok;
            // Empty loops are skipped, and any non-OK state forces false. For example, TestStatus
            // false gives ok true, and RelayError on the output loop turns it false.
            foreach (var l in Loops.Where(loop => loop.States.Any()))
            {
                if (ok == null)
                {
                    ok = l.States.All(state => state == EState.OK);
                }
                else
                    if (l.States.Any(state => state != EState.OK)) ok = false;
            }

            if (ok != null)
            {
                // Missing external power or a running test also clears OKStatus. With no test
                // status and no loop states, OKStatus is null.
                OKStatus = (bool)ok && (!ExternalPowerStatus);
                if (TestStatus != null)
                {
                    OKStatus = !(bool)TestStatus ? OKStatus : false;
                }
            }
            else OKStatus = null;
        }

        public override void ResetStates(bool withConnection = true)
        {
            base.ResetStates(withConnection);
            IsRelayOn = null;
            Sabotage = null;
            foreach (var loop in Loops)
            {
                loop.States.Clear();
            }
        }

        private void LoopsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Loops");
        }
    }
}
