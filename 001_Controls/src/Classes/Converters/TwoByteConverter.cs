/*
 * Converts a two-byte identifier to a four-digit hex string for display and parses edited text
 * back into an identifier through MainControl.GetHexDataFromText.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Fenralin.Logging;

namespace Fenralin.KAUConfig.Controls.Classes.Converters {
    public class TwoByteConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            var _id = value as TwoByteID;
            // Up is written first, so Up 0x12 and Low 0x34 give "1234". Any value that is not a
            // TwoByteID shows as "0000".
            if(_id != null) { return string.Format("{0:X2}{1:X2}", _id.Up, _id.Low); }
            return 0.ToString("X4");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            byte[] _data = null;
            // Parsing failures, including a null value, are logged and leave the identifier at 0/0
            // instead of failing the binding.
            try {
                _data = MainControl.GetHexDataFromText(value.ToString());
            } catch(Exception _ex) {
                LogEx.AddException(_ex);
            }
            byte _low = 0, _up = 0;
            if(_data != null && _data.Length > 0) {
                // The first parsed byte goes to Low and the second to Up. Bytes after the second
                // are ignored, and a single byte leaves Up at 0.
                _low = _data[0];
                if(_data.Length > 1) { _up = _data[1]; }
            }
            return new TwoByteID(_up, _low);
        }
    }
}
