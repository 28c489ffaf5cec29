/*
 * Turns a bool into 1 or 0 for source-to-target bindings; ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Fenralin.KAUConfig.Controls.Classes.Converters {
    public class BoolToIntegerConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // The direct cast throws on null or on any non-bool value.
            bool _b = (bool)value;
            return _b ? 1 : 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
