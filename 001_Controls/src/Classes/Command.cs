/*
 * Holds one device command: its code byte, its display text, and a control byte packed from a
 * response nibble and a request nibble.
 */
using System;

namespace Fenralin.KAUConfig.Controls.Classes {
    public class Command {
        private readonly byte _request;
        private readonly byte _response;
        public byte Code { get; private set; }
        public string Text { get; private set; }
        public byte CCByte {
            get {
                // Response goes to the high nibble and request to the low nibble, so the defaults
                // 3 and 4 give 3*16+4 = 0x34. A response of 16 or more makes Convert.ToByte throw
                // OverflowException.
                return Convert.ToByte(_response * 16 + _request);
            }
        }
        public Command(byte code, string text, byte response = 3, byte request = 4) {
            Code = code;
            Text = text;
            _request = request;
            _response = response;
        }
        public override string ToString() {
            return Text;
        }
    }
}
