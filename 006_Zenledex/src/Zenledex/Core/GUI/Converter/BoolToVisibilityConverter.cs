/*
 * Value converter that maps a boolean binding to WPF visibility, where only a boxed true gives
 * Visible.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Zenledex.Core.GUI.Converter {
    public class BoolToVisibilityConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if (value is bool)
            {
                bool boolean = (bool)value;

                if (boolean)
                {
                    return Visibility.Visible;
                }
            }
            // False, null and any non-bool value all end up here, so the element is collapsed and
            // takes no layout space.
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            // Returns the input unchanged, with no mapping from Visibility back to bool.
            return value;
        }
    }
}
