/*
 * Device model for the DIP type that decodes its status byte into fault, service, warning, fire
 * and test flags plus a dust level. All these bits are active-low: a cleared bit means the
 * condition is present. SetState derives OKStatus from the flags it has just set, and ResetStates
 * returns every flag to unknown.
 */
using System;
using System.Collections;
using System.Media;
using Fenralin.KAUConfig.Controls.Enums;
using UniLib;
using UniLib.Enums;

namespace Fenralin.KAUConfig.Controls.Classes.Structure.Devices {
    public class DIP : Device {
        private bool? _fault, _warning, _fire, _service;
        private byte _value, _dust, _dustPercent;
        public bool? Fault {
            get {
                return _fault;
            }
            set {
                _fault = value;
                OnPropertyChanged("Fault");
            }
        }
        public bool? Service {
            get {
                return _service;
            }
            set {
                _service = value;
                OnPropertyChanged("Service");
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
        public byte Value {
            get {
                return _value;
            }
            set {
                _value = value;
                OnPropertyChanged("Value");
            }
        }
        public byte Dust {
            get {
                return _dust;
            }
            set {
                _dust = value;
                OnPropertyChanged("Dust");
            }
        }
        public byte DustPercent {
            get {
                return _dustPercent;
            }
            set {
                _dustPercent = value;
                OnPropertyChanged("DustPercent");
            }
        }
        public DIP() {
            Type = EAUType.DIP;
        }
        public override void SetState(byte? b1, byte? b2, byte? b3) {
            // A missing status byte leaves every state unchanged; b2 and b3 are not used.
            if(b1 == null) { return; }
            var _ba = new BitArray(new[] { (byte)b1 }); //DIP
            // Bits 0 and 1 select one of four modes: both clear is test, only bit 0 clear is
            // fault, only bit 1 clear is service, and both set is normal.
            if(!_ba[0] && !_ba[1]) {
                TestStatus = true;
                Fault = false;
                Service = false;
            } else if(!_ba[0]) {
                TestStatus = false;
                Fault = true;
                Service = false;
            } else if(!_ba[1]) {
                TestStatus = false;
                Fault = false;
                Service = true;
            } else {
                TestStatus = false;
                Fault = false;
                Service = false;
            }
            Warning = !_ba[2];
            // A cleared bit 3 raises Fire and plays the system beep on every such update.
            if(!_ba[3]) {
                Fire = true;
                SystemSounds.Beep.Play();
            } else { Fire = false; }
            // The dust level is the inverted low nibble, taken from the same four bits that drive
            // the flags above. For example, 0xF7 gives ~0xF7 & 0xF = 8, and 0xFF gives 0.
            DustPercent = Convert.ToByte((~(byte)b1) & 0xf);
            // Every flag was assigned above, so .Value cannot throw here. OK holds only when all
            // five flags are false, as for 0xFF.
            OKStatus = !Fault.Value && !Service.Value && !Warning.Value && !Fire.Value && !TestStatus.Value;
        }
        public override void ResetStates(bool withConnection = true) {
            base.ResetStates(withConnection);
            // After the base clears the shared states, the DIP flags go back to null (unknown) and
            // the readings to 0.
            Fault = Warning = Fire = Service = null;
            Value = Dust = DustPercent = 0;
        }
    }
}
