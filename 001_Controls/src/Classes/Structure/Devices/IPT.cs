/*
 * Device model for the IPT type. It decodes its status byte into fault, fire, test and a sensor
 * class, and converts a raw temperature byte to a signed value. It also preloads six commands,
 * 0xA0 to 0xA5, whose captions come from EAUCommand descriptions. The sensor class also feeds the
 * export byte built by Device.GetHexList.
 */
using System;
using System.Collections;
using Fenralin.KAUConfig.Controls.Enums;
using UniLib;
using UniLib.Converters;
using UniLib.Enums;

namespace Fenralin.KAUConfig.Controls.Classes.Structure.Devices {
    public class IPT : Device {
        private bool? _fault, _fire;
        private EIPTClass _sensorClass;
        private sbyte _temp;
        public bool? Fault {
            get {
                return _fault;
            }
            set {
                _fault = value;
                OnPropertyChanged("Fault");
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
        public EIPTClass SensorClass {
            get {
                return _sensorClass;
            }
            set {
                _sensorClass = value;
                OnPropertyChanged("SensorClass");
            }
        }
        public sbyte Temp {
            get {
                return _temp;
            }
            private set {
                _temp = value;
                OnPropertyChanged("Temp");
            }
        }
        public IPT() {
            Type = EAUType.IPT;
            SensorClass = EIPTClass.Unknown;
            // Each command keeps the default response 3 and request 4, so its CCByte is 0x34.
            Commands.Add(new Command(0xA0, EnumDescriptionConverter.GetEnumDescription(EAUCommand.A0RClass)));
            Commands.Add(new Command(0xA1, EnumDescriptionConverter.GetEnumDescription(EAUCommand.A1RClass)));
            Commands.Add(new Command(0xA2, EnumDescriptionConverter.GetEnumDescription(EAUCommand.A2RClass)));
            Commands.Add(new Command(0xA3, EnumDescriptionConverter.GetEnumDescription(EAUCommand.A3RClass)));
            Commands.Add(new Command(0xA4, EnumDescriptionConverter.GetEnumDescription(EAUCommand.BRClass)));
            Commands.Add(new Command(0xA5, EnumDescriptionConverter.GetEnumDescription(EAUCommand.Temperature)));
        }
        public override void SetState(byte? b1, byte? b2, byte? b3) {
            if(b1 == null) { return; }
            var _ba = new BitArray(new[] { (byte)b1 });//IPT
            // Test is treated as off unless bits 0 and 1 are both clear.
            TestStatus = false;
            // With bit 0 set and bit 1 clear, no branch matches, so Fault keeps its previous
            // value, which may be null.
            if(!_ba[0] && !_ba[1]) {
                TestStatus = true;
                Fault = false;
            } else if(!_ba[0] && _ba[1]) {
                TestStatus = false;
                Fault = true;
            } else if(_ba[0] && _ba[1]) {
                TestStatus = false;
                Fault = false;
            }
            // Fire is active-low on bit 3; bits 2 and 7 are not read.
            Fire = !_ba[3];
            // Bits 4 to 6 pick the class: only bit 4 gives A0R, none gives A1R, only bit 5 gives
            // A2R, only bit 6 gives A3R, bits 4 and 5 give BR, and anything else gives Unknown.
            if(_ba[4] && !_ba[5] && !_ba[6]) { SensorClass = EIPTClass.A0R; }
            else if(!_ba[4] && !_ba[5] && !_ba[6]) { SensorClass = EIPTClass.A1R; }
            else if(!_ba[4] && _ba[5] && !_ba[6]) { SensorClass = EIPTClass.A2R; }
            else if(!_ba[4] && !_ba[5] && _ba[6]) { SensorClass = EIPTClass.A3R; }
            else if(_ba[4] && _ba[5] && !_ba[6]) { SensorClass = EIPTClass.BR; }
            else { SensorClass = EIPTClass.Unknown; }
            // Fault is compared with true rather than read through .Value because it may still be
            // null here.
            OKStatus = Fault != true && !Fire.Value && !TestStatus.Value;
        }
        public void SetTemp(byte val) {
            // Reinterprets the byte as two's complement: 0x19 becomes 0x99 - 128 = 25, 0xFF
            // becomes 0x7F - 128 = -1, and 0x80 becomes -128. The result always fits an sbyte.
            Temp = Convert.ToSByte((val ^ 0x80) - 128);
        }
        public override void ResetStates(bool withConnection = true) {
            base.ResetStates(withConnection);
            Fault = Fire = null;
            SensorClass = EIPTClass.Unknown;
            Temp = 0;
        }
    }
}
