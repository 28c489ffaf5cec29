/*
 * Smoke detector device with one input loop, whose loop condition, sabotage and test flags are all
 * decoded from the first status byte. Each SetState rebuilds the loop's states, sets the flags and
 * then derives OKStatus directly from them. ResetStates clears the sabotage flag and the loop
 * states.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Fenralin.KAUConfig.Controls.Enums;
using UniLib.Enums;
using Xceed.Wpf.Toolkit;
using BitArray = System.Collections.BitArray;

namespace Fenralin.KAUConfig.Controls.Classes.Structure.Devices
{
    public class TK : Device
    {
        #region Переменные

        private bool? _sabotage;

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

        #endregion

        /// <summary>
        /// Инициализация оптико-электронного дымового пожарного извещателя ТКИ "Привод"
        /// </summary>
        public TK()
        {
            Type = EAUType.TK;
            Loops = new ObservableCollection<Loop>
                                {
                                    new Loop(0, "Вход 1", ELoopType.Enter)
                                };
            Loops.CollectionChanged += LoopsOnCollectionChanged;
        }

        public override void SetState(byte? b1, byte? b2, byte? b3)
        {
            if (b1 == null) return;
            var b = new BitArray(new[] { b1.Value });
            // The loop is rebuilt on every byte, so the states from the previous reading do not
            // carry over.
            Loops[0].States.Clear();
            // The loop bits are active-low, and several faults can be listed at once. OK is added
            // only when bits 0, 1, 4 and 5 are all set.
            if (!b[0]) Loops[0].States.Add(EState.ShortCircuit);
            if (!b[1]) Loops[0].States.Add(EState.Break);
            if (!b[4]) Loops[0].States.Add(EState.Treshold1);
            if (!b[5]) Loops[0].States.Add(EState.Treshold2);
            if (b[0] && b[1] && b[4] && b[5]) Loops[0].States.Add(EState.OK);
            
            Sabotage = !b[6];
            // Example: 0xFD clears only bit 1, which gives Break, Sabotage false and TestStatus
            // false, so OKStatus is false.
            TestStatus = !b[7];

            var ok = true;
            foreach (var loop in Loops)
            {
                if (loop.States.Any(state => state != EState.OK)) ok = false;
            }
            // The cast is sound because TestStatus was assigned just above. A running test makes
            // OKStatus false even when the loop is OK.
            OKStatus = ok && (!(bool) TestStatus);
        }

        
        public override void ResetStates(bool withConnection = true)
        {
            base.ResetStates(withConnection);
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
