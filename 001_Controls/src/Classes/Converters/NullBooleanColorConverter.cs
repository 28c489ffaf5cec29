/*
 * Chooses a brush for a nullable flag, with an optional parameter that forces black.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Fenralin.KAUConfig.Controls.Classes.Converters {
    public class NullBooleanColorConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // When the parameter is true the brush is black whatever the value is. A missing
            // parameter reads as false.
            bool _req = System.Convert.ToBoolean(parameter);
            bool? _b = (bool?)value;
            // Null and true share the transparent brush, so only an explicit false is highlighted
            // in yellow.
            if(!_b.HasValue || _b.Value) {
                return new SolidColorBrush(_req ? Colors.Black : Colors.Transparent);
            }
            return new SolidColorBrush(_req ? Colors.Black : Colors.Yellow);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
