/*
 * Maps a bit value to a fill brush. A false value always gives a transparent brush. A true value
 * gives red with no parameter, lawn green with a true parameter and yellow with a false one.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Fenralin.KAUConfig.Controls.Classes.Converters {
    public class BitColorConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // Convert.ToBoolean accepts bools, numbers (non-zero is true) and "True"/"False"
            // strings, and returns false for null.
            bool _ok = System.Convert.ToBoolean(value);
            var _br = new SolidColorBrush(Colors.Red);
            if(parameter != null) {
                bool _v = System.Convert.ToBoolean(parameter);
                var _c = _v ? Colors.LawnGreen : Colors.Yellow;
                _br = new SolidColorBrush(_c);
            }
            if(!_ok) { return new SolidColorBrush(Colors.Transparent); }
            return _br;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
