/*
 * Converts EdgeSheetType values to localized text through EnumStringConverter_EdgeSheetType, and
 * converts the text back again. Empty input shows the custom facade sheet text, and the reverse
 * conversion yields None for empty or non-string input.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ProfileManager.Models.EdgeSheet;
using ProfileManager.Properties;

namespace ProfileManager.GUI.Helper.Converter
{
    public class EdgeSheetTypeEnumStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Calling ToString on a null value throws. Empty text falls back to the custom
            // sheet-type string.
            if (string.IsNullOrEmpty(value.ToString()))
                return Resources.FacadeSheetType_Custom;

            if (value is EdgeSheetType)
            {
                EdgeSheetType facadeSheetType = (EdgeSheetType)value;
                
                return EnumStringConverter_EdgeSheetType.GetLocalString(facadeSheetType);
            }
            // A value of another type shows a dash, unlike empty input, which shows the custom
            // text.
            return "-";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(value.ToString()))
                return EdgeSheetType.None;

            if (value is string text)
            {
                return EnumStringConverter_EdgeSheetType.GetTypeByString(text);
            }

            return EdgeSheetType.None;
        }
    }
}
