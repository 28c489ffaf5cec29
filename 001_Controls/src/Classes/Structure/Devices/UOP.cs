/*
 * Device with one output loop, decoded from a single status byte. SetState clears the loop, sets
 * the test, relay and sabotage flags, and uses bit 6 to drive SetExternalPowerStatus. It then uses
 * bit 5 to flag a circuit fault and finishes with SetCommonState. SetExternalPowerStatus is where
 * the output loop gets OK or the no-power mark, so it has to run after the loop is cleared and
 * after TestStatus is set.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Fenralin.KAUConfig.Controls.Enums;
using UniLib.Enums;
using BitArray = System.Collections.BitArray;

namespace Fenralin.KAUConfig.Controls.Classes.Structure.Devices
{
    public class UOP : Device
    {
        #region Переменные

        private bool? _sabotage;

        private bool? _isRelayOn;

        public ObservableCollection<Loop> Loops { get; set; }

        public bool? Sabotage
        {
            get { return _sabotage; }
            private set
            {
                _sabotage = value;
                OnPropertyChanged("Sabotage");
            }
        }

        public bool? IsRelayOn
        {
            get { return _isRelayOn; }
            private set
            {
                _isRelayOn = value;
                OnPropertyChanged("IsRelayOn");
            }
        }

        #endregion

        public override void SetExternalPowerStatus(bool epStatus)
        {
            // Removing the previous power mark first keeps a single, current mark on the output
            // loop. While power is missing, OK is dropped.
            foreach (var l in Loops.Where(x => x.LoopType == ELoopType.Exit))
            {
                l.States.Remove(EState.NoneExternalPower);
                if (epStatus)
                {
                    l.States.Remove(EState.OK);
                    l.States.Add(EState.NoneExternalPower);
                }
                // A loop left empty regains OK only once TestStatus is known.
                if (!l.States.Any() && TestStatus != null) l.States.Add(EState.OK);
            }
            base.SetExternalPowerStatus(epStatus);
        }

        /// <summary>
        /// Инициализация для устройства "Управляющий Оповещатель Пожарный"
        /// </summary>
        public UOP()
        {
            Type = EAUType.UOP;
            IsRelayOn = null;
            Loops = new ObservableCollection<Loop>
                                {
                                    new Loop(0, "Выход 1", ELoopType.Exit)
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
            TestStatus = !a[0];
            IsRelayOn = !a[7];
            Sabotage = !a[4];

            // Bit 6 set means external power is present. In that case
            // SetExternalPowerStatus(false) puts OK on the cleared loop, and a cleared bit 5 then
            // swaps that OK for CircuitOrBreak.
            if (a[6])
            {
                SetExternalPowerStatus(false);
                if (!a[5])
                {
                    Loops[0].States.Remove(EState.OK);
                    Loops[0].States.Add(EState.CircuitOrBreak);
                }
            }
            else SetExternalPowerStatus(true);
            // The emptiness check keeps OK from being added twice when the power branch already
            // set it.
            if (a[5] && a[6] && !(Loops[0].States.Any())) Loops[0].States.Add(EState.OK);

            SetCommonState();
        }

        public override void SetCommonState()
        {
            // OKStatus starts from the inverse of TestStatus, or from null when the test status is
            // unknown.
            bool? ok = TestStatus;
            if (ok != null) ok = !ok;
            // Empty loops are skipped. The first loop decides ok when ok is still null, and after
            // that any non-OK state forces false.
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
                // Example: TestStatus false and the loop OK, but ExternalPowerStatus true, gives
                // OKStatus false. With no test status and no loop states, OKStatus stays null.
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
            IsRelayOn = Sabotage = null;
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
