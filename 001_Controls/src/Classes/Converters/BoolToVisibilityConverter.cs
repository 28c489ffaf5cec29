/*
 * WPF binding converter that shows an element when the bound value is true and collapses it when
 * false, for one-way use only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
// ReSharper disable once CheckNamespace
// ReSharper disable once IdentifierTypo

namespace Fenralin.KAUConfig.Controls.Classes.Converters
{
    public class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing requires an actual bool, so a null or non-bool value throws here.
            var val = (bool) value;
            // Collapsed, unlike Hidden, also frees the element's layout space.
            return val ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any two-way binding that writes back through this converter throws.
            throw new NotSupportedException();
        }
    }
}
