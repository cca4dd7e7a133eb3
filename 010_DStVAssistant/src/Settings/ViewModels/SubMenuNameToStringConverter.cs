/*
 * Maps SubMenuName values to their localized sub-menu titles and back for WPF bindings. Convert
 * returns the resource string for each of the seven known names and the literal "Error" for
 * anything else. ConvertBack compares the text against the same seven strings in turn and throws
 * when none matches. Because "Error" is not among them, only the titles produced for the known
 * names can be converted back.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DStVAssistant.Settings.Resources;

namespace DStVAssistant.Settings.ViewModels
{
    public class SubMenuNameToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed SubMenuName. Null or another type fails at this cast
            // instead of reaching the default case.
            SubMenuName subMenuName = (SubMenuName)value;

            switch (subMenuName)
            {
                case SubMenuName.GeneralSettings:
                    return ResSettings.generalSettingsName;

                case SubMenuName.PathSettings:
                    return ResSettings.pathSettingsName;

                case SubMenuName.NamingSettings:
                    return ResSettings.namingSettingsName;

                case SubMenuName.FilterSettings:
                    return ResSettings.filterSettingsName;

                case SubMenuName.DimensionReferenceSettings:
                    return ResSettings.dimensionReferenceSettingsName;

                case SubMenuName.ContourSettings:
                    return ResSettings.contourSettingsName;

                case SubMenuName.DatabaseSettings:
                    return ResSettings.databaseSettingsName;
               
                default:
                    // Reached only by a SubMenuName value outside the seven listed cases, such as
                    // an integer cast to the enum.
                    return "Error";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // string.Equals here is ordinal and case-sensitive, unlike the case-insensitive
            // matching in DimensionReferenceToStringConverter. A title that differs only in letter
            // case therefore falls through to the exception.
            string subMenuName = (string)value;

            if (string.Equals(subMenuName, ResSettings.generalSettingsName))
                return SubMenuName.GeneralSettings;

            if (string.Equals(subMenuName, ResSettings.pathSettingsName))
                return SubMenuName.PathSettings;

            if (string.Equals(subMenuName, ResSettings.namingSettingsName))
                return SubMenuName.NamingSettings;

            if (string.Equals(subMenuName, ResSettings.filterSettingsName))
                return SubMenuName.FilterSettings;

            if (string.Equals(subMenuName, ResSettings.dimensionReferenceSettingsName))
                return SubMenuName.DimensionReferenceSettings;

            if (string.Equals(subMenuName, ResSettings.contourSettingsName))
                return SubMenuName.ContourSettings;

            if (string.Equals(subMenuName, ResSettings.databaseSettingsName))
                return SubMenuName.DatabaseSettings;

            // Failing here, rather than returning a default, stops an unknown title from silently
            // selecting some sub-menu.
            throw new ArgumentException("Could not parse value", "value");
        }
    }
}
