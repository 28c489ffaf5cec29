/*
 * Passes a byte-backed enum value on as its raw byte; the reverse conversion yields an empty
 * string.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Fenralin.KAUConfig.Controls.Classes.Converters {
    public class EnumToHexConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // Unboxing works only when the boxed value's underlying type is byte; any other value
            // throws InvalidCastException.
            return (byte)value;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return string.Empty;
        }
    }
}
