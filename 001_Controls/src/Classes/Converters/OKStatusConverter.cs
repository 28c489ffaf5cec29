/*
 * Renders a nullable status as an uppercase Russian caption: no data for null, not normal for
 * false and normal for true.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Fenralin.KAUConfig.Controls.Classes.Converters {
    public class OKStatusConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // Only null or a boxed bool can pass this cast; anything else throws
            // InvalidCastException.
            bool? _b = (bool?)value;
            if(!_b.HasValue) { return "НЕТ ДАННЫХ"; }
            if(!_b.Value) { return "НЕ НОРМА"; }
            return "НОРМА";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
