/*
 * Fire detector device that reads its fire flag from bit 5 of the first status byte and sets
 * OKStatus to the opposite of that flag; ResetStates returns the flag to null.
 */
using System.Collections;
using UniLib.Enums;

namespace Fenralin.KAUConfig.Controls.Classes.Structure.Devices
{
    public class IPR : Device
    {
        #region Переменные

        private bool? _fire;

        public bool? Fire
        {
            get { return _fire; }
            set
            {
                _fire = value;
                OnPropertyChanged("Fire");
            }
        }

        #endregion

        /// <summary>
        /// Иницаиализация пожарного извещателя ИПР
        /// </summary>
        public IPR()
        {
            Type = EAUType.IPR;
        }

        public override void SetState(byte? b1, byte? b2, byte? b3)
        {
            // The second and third bytes are ignored, and a missing first byte leaves the earlier
            // state untouched.
            if (b1 == null) return;
            var results = new BitArray(new[] { b1.Value });
            // Bit 5 is active-low: 0x20 gives Fire false and OKStatus true, while 0x00 gives Fire
            // true.
            Fire = !results[5];
            OKStatus = !Fire;
        }

        public override void ResetStates(bool withConnection = true)
        {
            base.ResetStates(withConnection);
            Fire = null;
        }
    }
}
