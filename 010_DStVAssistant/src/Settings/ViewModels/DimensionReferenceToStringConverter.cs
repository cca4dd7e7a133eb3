/*
 * Translates the DimensionReference enum to and from localized display text for WPF bindings.
 * Convert picks the resource string for Top, Bottom or Symmetry and otherwise falls back to the
 * "none" text. ConvertBack matches text against the same three resource strings to recover the
 * enum.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DStVAssistant.Settings.Resources;
using Zenledex.NumericalControl.DSTV.Document;

namespace DStVAssistant.Settings.ViewModels
{
    public class DimensionReferenceToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a DimensionReference, null included, shows as the "none" text
            // instead of failing the binding.
            if (!(value is DimensionReference))
                return ResDimensionReferenceSettings.ReferenceNone;

            DimensionReference dimensionReference = (DimensionReference)value;
            switch (dimensionReference)
            {
                case DimensionReference.Top:
                    return ResDimensionReferenceSettings.ReferenceTop;

                case DimensionReference.Bottom:
                    return ResDimensionReferenceSettings.ReferenceBottom;

                case DimensionReference.Symmetry:
                    return ResDimensionReferenceSettings.ReferenceSymmetry;

                default:
                    return ResDimensionReferenceSettings.ReferenceNone;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a non-null string. Matching ignores case, so text that differs
            // from a resource string only in letter case still matches, and any unmatched text
            // yields None.
            string parse = (string)value;

            if (parse.Equals(ResDimensionReferenceSettings.ReferenceTop, StringComparison.OrdinalIgnoreCase))
                return DimensionReference.Top;

            if (parse.Equals(ResDimensionReferenceSettings.ReferenceBottom, StringComparison.OrdinalIgnoreCase))
                return DimensionReference.Bottom;

            if (parse.Equals(ResDimensionReferenceSettings.ReferenceSymmetry, StringComparison.OrdinalIgnoreCase))
                return DimensionReference.Symmetry;

            return DimensionReference.None;
        }
    }
}
