/*
 * Base view model for a bus device. It holds address, type and two-byte ID, derives a checksum
 * from them, and exposes connection, power, mask, test and OK states for binding. The subclasses
 * chosen by Create decode raw status bytes in SetState and extend ResetStates with their own
 * fields. Setting ConnectionStatus to true clears the other states, and changing external power
 * always triggers the SetCommonState hook.
 */
using System.Collections.Generic;
using Fenralin.KAUConfig.Controls.Classes.Structure.Devices;
using UniLib;
using UniLib.Converters;
using UniLib.Enums;

namespace Fenralin.KAUConfig.Controls.Classes.Structure {
    public class Device : ViewModelBase {
        /// <summary>
        /// Fixed fifth byte of the identity bytes that the checksum covers.
        /// </summary>
        public const byte Reserved = 0;
        private byte _address;
        private EAUType _type;
        private TwoByteID _id;
        private bool _maskStatus, _externalPowerStatus, _connectionStatus;
        private bool? _testStatus, _okStatus;
        public byte Address {
            get {
                return _address;
            }
            set {
                _address = value;
                // CRC is computed from Address, Type and ID, so each of their setters also
                // announces a CRC change.
                OnPropertyChanged("Address"); OnPropertyChanged("CRC");
            }
        }
        public EAUType Type {
            get {
                return _type;
            }
            set {
                _type = value;
                OnPropertyChanged("Type"); OnPropertyChanged("CRC");
            }
        }
        public TwoByteID ID {
            get {
                return _id;
            }
            set {
                _id = value;
                OnPropertyChanged("ID"); OnPropertyChanged("CRC");
            }
        }
        public byte CRC {
            get {
                // Recomputed on every read from the five identity bytes. The CRC byte itself is
                // excluded because GetHexList is called here without bWithCRC.
                return Common.GetCRC(GetHexList());
            }
        }
        public byte ReadCRC { get; set; }
        public int Page { get; set; }
        public List<Command> Commands { get; set; }
        #region State
        public bool ConnectionStatus {
            get {
                return _connectionStatus;
            }
            set {
                _connectionStatus = value;
                // Becoming connected clears the other states, passing false so ConnectionStatus is
                // not set back to false. Going disconnected leaves the other states as they are.
                if(_connectionStatus) { ResetStates(false); }
                OnPropertyChanged("ConnectionStatus");
            }
        }
        public bool ExternalPowerStatus {
            get {
                return _externalPowerStatus;
            }
        }
        /// <summary>
        /// External power is changed only through this method, so the SetCommonState hook always
        /// follows. A true value also forces OKStatus to false.
        /// </summary>
        public virtual void SetExternalPowerStatus(bool epStatus) {
            _externalPowerStatus = epStatus;
            if(_externalPowerStatus) { OKStatus = false; }
            OnPropertyChanged("ExternalPowerStatus");
            SetCommonState();
        }
        public virtual void SetCommonState() { }
        public bool MaskStatus {
            get {
                return _maskStatus;
            }
            set {
                _maskStatus = value;
                OnPropertyChanged("MaskStatus");
            }
        }
        public bool? TestStatus {
            get {
                return _testStatus;
            }
            set {
                _testStatus = value;
                OnPropertyChanged("TestStatus");
            }
        }
        public bool? OKStatus {
            get {
                return _okStatus;
            }
            set {
                _okStatus = value;
                OnPropertyChanged("OKStatus");
            }
        }
        #endregion
        public Device() {
            // Subclass constructors run after this one and overwrite Type with their own value.
            Type = EAUType.DIP;
            Address = 1;
            ID = new TwoByteID(0, 0);
            OKStatus = TestStatus = null;
            Commands = new List<Command>();
        }
        public override string ToString() {
            var _type = EnumDescriptionConverter.GetEnumDescription(Type);
            // Falls back to the raw type byte in hex when the enum has no description. The address
            // is padded to three digits, so 5 becomes #005.
            if(string.IsNullOrEmpty(_type)) { _type = string.Format("Неизвестный тип ({0:X2})", (byte)Type); }
            return string.Format("{0} #{1:D3} ({2})", _type, Address, ID);
        }
        /// <summary>
        /// The layout is Address, Type, the bytes from ID.GetArray and Reserved, then optionally
        /// the CRC, then one extra byte when bExport is set. The export byte is the IPT sensor
        /// class, or 0xff for other types, and it is appended whether or not the CRC was. The cast
        /// assumes any device whose Type is IPT is an IPT instance and throws otherwise.
        /// </summary>
        public List<byte> GetHexList(bool bWithCRC = false, bool bExport = false) {
            var _result = new List<byte> { Address, (byte)Type };
            _result.AddRange(ID.GetArray());
            _result.Add(Reserved);
            if(bWithCRC) {
                _result.Add(CRC);
            }
            if(!bExport) { return _result; }
            if(Type == EAUType.IPT) {
                _result.Add((byte)((IPT)this).SensorClass);
            } else { _result.Add(0xff); }
            return _result;
        }
        public static Device Create(EAUType type) {
            switch(type) {
                case EAUType.DIP: return new DIP();
                case EAUType.IPG: return new IPG();
                case EAUType.IPT: return new IPT();
                case EAUType.IPR: return new IPR();
                case EAUType.TK: return new TK();
                case EAUType.MAKSU: return new MAKSU();
                case EAUType.UOP: return new UOP();
                case EAUType.UOP_V: return new UOP_V();
                case EAUType.TK3: return new TK3();
                // Unknown types get a plain Device that keeps the given type code, so SetState
                // does nothing for them.
                default: return new Device { Type = type };
            }
        }
        public virtual void SetState(byte? b1, byte? b2, byte? b3) { }
        public virtual IEnumerable<byte> FormGetStateCommand() {
            // Seven-byte frame in which the ID goes Low before Up; subclasses may override it.
            return new List<byte> { 0x24, Address, 0x34, 0xff, ID.Low, ID.Up, (byte)Type };
        }
        /// <summary>
        /// Clears the shared states; when withConnection is false the connection flag is kept.
        /// Subclass overrides call this first and then clear their own fields.
        /// </summary>
        public virtual void ResetStates(bool withConnection = true) {
            if(withConnection) { ConnectionStatus = false; }
            SetExternalPowerStatus(false);
            MaskStatus = false;
            TestStatus = OKStatus = null;
        }
    }
}
