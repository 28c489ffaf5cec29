/*
 * Smoke detector device with three input loops, each decoded from its own status byte. The byte is
 * chosen by the loop's ID, so loop ID n reads bits n*8 to n*8+7 of the combined BitArray. The test
 * flag comes from bit 7 of the first byte. FormGetStateCommand builds the request that asks the
 * device for its state.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Fenralin.KAUConfig.Controls.Enums;
using UniLib.Enums;
using BitArray = System.Collections.BitArray;

namespace Fenralin.KAUConfig.Controls.Classes.Structure.Devices
{
    public class TK3 : Device
    {
        #region Переменные

        /// <summary>
        /// Список с информацией о шлейфах контроля
        /// </summary>
        public ObservableCollection<Loop> Loops { get; set; }

        #endregion 

        /// <summary>
        /// Инициализация оптико-электронного дымового пожарного извещателя с высокой чувствительностью ИПДЗЕ-3
        /// </summary>
        public TK3()
        {
            Type = EAUType.TK3;
            Loops = new ObservableCollection<Loop>  
                                {
                                    new Loop(0, "Вход 1", ELoopType.Enter),
                                    new Loop(1, "Вход 2", ELoopType.Enter),
                                    new Loop(2, "Вход 3", ELoopType.Enter),
                                };

            Loops.CollectionChanged += LoopsOnCollectionChanged;
        }

        public override void SetState(byte? b1, byte? b2, byte? b3)
        {
            // All three bytes are needed, and a missing one keeps the previous state.
            if (b1 == null || b2 == null || b3 == null) return;
            // In the BitArray built from these bytes, index 8*i+k is bit k of byte i.
            var b = new BitArray(new[] { b1.Value, b2.Value, b3.Value });

            // Bit 7 of b1 doubles as the test flag. Loop 0 uses only bits 0, 1, 4 and 5, so the
            // two do not overlap.
            TestStatus = !b[7];
            var ok = true;
            foreach (var l in Loops)
            {
                l.States.Clear();
                // Loop IDs must stay within 0 to 2. Example: ID 2 reads indices 16, 17, 20 and 21,
                // which are bits 0, 1, 4 and 5 of b3, and a higher ID would index past 23 and
                // throw.
                if (!b[l.ID * 8]) l.States.Add(EState.ShortCircuit);
                if (!b[1 + l.ID * 8]) l.States.Add(EState.Break);
                if (!b[4 + l.ID * 8]) l.States.Add(EState.Treshold1);
                if (!b[5 + l.ID * 8]) l.States.Add(EState.Treshold2);
                if (b[l.ID*8] && b[1 + l.ID * 8] && b[4 + l.ID * 8] && b[5 + l.ID * 8]) l.States.Add(EState.OK);
                // One faulty loop is enough to make the combined ok false. Example: b1=0xFF,
                // b2=0xEF, b3=0xFF gives Treshold1 on loop 1 and OKStatus false.
                if (l.States.Any(state => state != EState.OK)) ok = false;
            }
            OKStatus = ok && (!(bool) TestStatus);
        }

        public override IEnumerable<byte> FormGetStateCommand()
        {
            // Seven bytes: the command code, the device address, the GetStatePack1 selector, 0xFF,
            // ID.Low, ID.Up and the device type.
            var commandArray = new List<byte>
                                   {
                                       (byte) ECommands.GetSystemState,
                                       Address,
                                       (byte) EReadData.GetStatePack1,
                                       0xFF,
                                       ID.Low,
                                       ID.Up,
                                       (byte) Type
                                   };
            return commandArray;
        }

        public override void ResetStates(bool withConnection = true)
        {
            base.ResetStates(withConnection);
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
