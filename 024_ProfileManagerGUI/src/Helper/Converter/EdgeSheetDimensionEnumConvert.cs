/*
 * Converts DimensionType_EdgeSheet values to localized display text and back, using
 * EnumStringConverter_DimensionTypeEdgeSheet. It follows the same rules as the facade dimension
 * converter: other value types show the basic dimension text, and the reverse conversion yields
 * None.
 */
using System;
using System.Globalization;
using ProfileManager.Models.EdgeSheet;
using ProfileManager.Properties;

namespace ProfileManager.GUI.Helper.Converter
{
    public class EdgeSheetDimensionEnumConvert : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value throws here because ToString is called on it. Empty text maps to the
            // basic dimension string.
            if (string.IsNullOrEmpty(value.ToString()))
                return Resources.DimensionType_Basic;

            if (value is DimensionType_EdgeSheet)
            {
                var dimensionType = (DimensionType_EdgeSheet)value;

                return EnumStringConverter_DimensionTypeEdgeSheet.GetLocalString(dimensionType);
            }
            return Resources.DimensionType_Basic;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Empty and non-string input both map to None, so only real text reaches
            // GetTypeByString.
            if (string.IsNullOrEmpty(value.ToString()))
                return DimensionType_EdgeSheet.None;

            if (value is string text)
            {
                return EnumStringConverter_DimensionTypeEdgeSheet.GetTypeByString(text);
            }

            return DimensionType_EdgeSheet.None;
        }
    }
}
