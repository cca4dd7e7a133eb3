/*
 * Converts FacadeSheetType values to localized text through EnumStringConverter_FacadeSheetType,
 * and converts the text back again. In both directions, empty or unrecognised input falls back to
 * the custom type or its text, so the two directions agree on the default.
 */
using ProfileManager.Models.Facade;
using ProfileManager.Properties;
using System;
using System.Globalization;
using System.Windows.Data;

namespace ProfileManager.GUI.Helper.Converter
{
    public class FacadeSheetTypeEnumStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value throws here because ToString is called on it.
            if (string.IsNullOrEmpty(value.ToString()))
                return Resources.FacadeSheetType_Custom;

            if (value is FacadeSheetType)
            {
                FacadeSheetType facadeSheetType = (FacadeSheetType)value;
                
                return EnumStringConverter_FacadeSheetType.GetLocalString(facadeSheetType);
            }
            return Resources.FacadeSheetType_Custom;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The reverse conversion defaults to Custom rather than a None value, which matches
            // the text that Convert shows for empty or foreign input.
            if (string.IsNullOrEmpty(value.ToString()))
                return FacadeSheetType.Custom;

            if (value is string text)
            {
                return EnumStringConverter_FacadeSheetType.GetTypeByString(text);
            }

            return FacadeSheetType.Custom;
        }
    }
}
