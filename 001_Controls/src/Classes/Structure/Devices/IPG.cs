/*
 * Device model for the IPG type that decodes its status byte into fault, warning, fire and test
 * flags and an overall OK state; ResetStates returns those flags to unknown.
 */
using System;
using System.Collections;
using UniLib;
using UniLib.Enums;

namespace Fenralin.KAUConfig.Controls.Classes.Structure.Devices {
    public class IPG : Device {
        private bool? _fault, _warning, _fire;
        public bool? Fault {
            get {
                return _fault;
            }
            set {
                _fault = value;
                OnPropertyChanged("Fault");
            }
        }
        public bool? Warning {
            get {
                return _warning;
            }
            set {
                _warning = value;
                OnPropertyChanged("Warning");
            }
        }
        public bool? Fire {
            get {
                return _fire;
            }
            set {
                _fire = value;
                OnPropertyChanged("Fire");
            }
        }
        public IPG() {
            Type = EAUType.IPG;
        }
        public override void SetState(byte? b1, byte? b2, byte? b3) {
            if(b1 == null) { return; }
            // Active-low bits: 0 is fault, 2 is warning, 3 is fire and 7 is test, while bits 1, 4,
            // 5 and 6 are ignored. For example, 0x7F has only bit 7 clear, so TestStatus is true
            // and OKStatus is false.
            var _ba = new BitArray(new[] { (byte)b1 });
            Fault = !_ba[0];
            Warning = !_ba[2];
            Fire = !_ba[3];
            TestStatus = !_ba[7];
            OKStatus = !Fault.Value && !Warning.Value && !Fire.Value && !TestStatus.Value;
        }
        public override void ResetStates(bool withConnection = true) {
            base.ResetStates(withConnection);
            Fault = Warning = Fire = null;
        }
    }
}
