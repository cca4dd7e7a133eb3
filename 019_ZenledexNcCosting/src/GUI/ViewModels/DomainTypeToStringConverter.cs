/*
 * Translates DomainType values to localized labels from ResToolView for display, and translates
 * edited labels back. Both directions use the same five resource strings, so changing a label also
 * changes what ConvertBack accepts.
 */
using Zenledex.NcCosting.GUI.Resources;
using Zenledex.NcCosting.Machines;
using System;
using System.Windows.Data;

namespace Zenledex.NcCosting.GUI.ViewModels
{
    public class DomainTypeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Input that is not a DomainType, including null, yields the literal text Error rather
            // than throwing.
            if (!(value is DomainType))
            {
                return "Error";
            }
            switch((DomainType)value)
            {
                case DomainType.Diameter:
                    return ResToolView.DomainTypeDiameter;
                case DomainType.Volume:
                    return ResToolView.DomainTypeVolume;
                case DomainType.Distance:
                    return ResToolView.DomainTypeDistance;
                case DomainType.Thickness:
                    return ResToolView.DomainTypeThickness;
                case DomainType.Section:
                    return ResToolView.DomainTypeSection;
            }
            // Reached only for a DomainType value outside the five listed cases.
            return "Error";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A non-string value throws at this cast, and null throws at the first Equals call.
            var domainAsString = (string)value;
            // Matching ignores case, so a label typed in a different case still maps back.
            if (domainAsString.Equals(ResToolView.DomainTypeDiameter, StringComparison.OrdinalIgnoreCase))
            {
                return DomainType.Diameter;
            }
            if (domainAsString.Equals(ResToolView.DomainTypeVolume, StringComparison.OrdinalIgnoreCase))
            {
                return DomainType.Volume;
            }
            if (domainAsString.Equals(ResToolView.DomainTypeDistance, StringComparison.OrdinalIgnoreCase))
            {
                return DomainType.Distance;
            }
            if (domainAsString.Equals(ResToolView.DomainTypeThickness, StringComparison.OrdinalIgnoreCase))
            {
                return DomainType.Thickness;
            }
            if(domainAsString.Equals(ResToolView.DomainTypeSection, StringComparison.OrdinalIgnoreCase))
            {
                return DomainType.Section;
            }
            // Text that matches none of the labels throws instead of falling back to a default.
            throw new InvalidCastException("Could not cast " + domainAsString + " to domain type");
        }
    }
}
