/*
 * Multi-binding converter that returns green when the common status and the second value agree and
 * yellow when they differ; ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Fenralin.KAUConfig.Controls.Classes.Converters {
    public class StatusColorConverter : IMultiValueConverter {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
            // Needs at least two values. values[1] counts as true only when it is a boxed true
            // bool, so null or a non-bool acts as false. For example, common true with null gives
            // yellow, and common false with null gives green.
            bool _commonStatus = System.Convert.ToBoolean(values[0]);
            if(_commonStatus) {
                if(values[1] is bool && (bool)values[1]) { return new SolidColorBrush(Colors.Green); }
                return new SolidColorBrush(Colors.Yellow);
            }
            if(values[1] is bool && (bool)values[1]) { return new SolidColorBrush(Colors.Yellow); }
            return new SolidColorBrush(Colors.Green);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
