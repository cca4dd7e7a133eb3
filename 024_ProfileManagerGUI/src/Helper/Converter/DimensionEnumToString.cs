/*
 * Converts DimensionType_Facade values to localized display text and back, using
 * EnumStringConverter_DimenionType. Any value that is not of that enum type shows the basic
 * dimension text, and the reverse conversion maps empty or non-string input to None.
 */
using ProfileManager.Models.Facade;
using ProfileManager.Properties;
using System;
using System.Globalization;
using System.Windows.Data;

namespace ProfileManager.GUI.Helper.Converter
{
    public class DimensionEnumToString : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // value.ToString() throws on a null value. A value whose text is empty maps to the
            // basic text before the type test.
            if (string.IsNullOrEmpty(value.ToString()))
                return Resources.DimensionType_Basic;

            if (value is DimensionType_Facade)
            {
                DimensionType_Facade dimensionType = (DimensionType_Facade)value;

                return EnumStringConverter_DimenionType.GetLocalString(dimensionType);
            }
            return Resources.DimensionType_Basic;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Empty input returns None before the string branch, so GetTypeByString never receives
            // empty text.
            if (string.IsNullOrEmpty(value.ToString()))
                return DimensionType_Facade.None;

            if (value is string text)
            {
                return EnumStringConverter_DimenionType.GetTypeByString(text);
            }

            return DimensionType_Facade.None;
        }
    }
}
