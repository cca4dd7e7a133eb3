/*
 * Displays an EdgeSheetIdentifier as its Series and turns a Series string back into an identifier
 * by looking it up through EdgeSheetIdentifierController. Values of any other type pass through
 * unchanged in both directions.
 */
using ProfileManager.Models.EdgeSheet;
using ProfileManager.Service.Access.EdgeSheet;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace ProfileManager.GUI.Helper.Converter
{
    internal class EdgeSheetIdentifierStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is EdgeSheetIdentifier identifier)
                return identifier.Series;

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string series)
            {
                // First throws InvalidOperationException when the lookup finds no match. When
                // there are several matches, only the first is returned.
                return EdgeSheetIdentifierController.GetEdgeSheetIdentifierBySeries(series).ToList().First();
            }

            return value;
        }
    }
}
