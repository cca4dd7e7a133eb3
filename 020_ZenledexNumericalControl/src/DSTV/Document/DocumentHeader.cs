/*
 * Builds the header block of a DSTV NC document from part data, profile data and an optional
 * custom property provider, in the element order of a FormatTemplate. ToString walks the
 * template's header elements twice: first to find the widest numeric entry, then to write one line
 * per element after two fixed spaces, with numeric entries right-aligned to that width. GetEntry
 * resolves each element's text from a fixed identifier, a custom property or a built-in part or
 * profile value, converting lengths and angles on the way.
 */
using Zenledex.NumericalControl.DSTV.Document.FormatTemplates;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Zenledex.NumericalControl.DSTV.Document
{
    /// <summary>
    /// Represents the header information.
    /// </summary>
    internal class DocumentHeader
    {
        public PartData PartData { get; set; }
        public ProfileData ProfileData { get; set; }
        private ICustomPropertyProvider propertyProvider { get; set; }

        // Used to determine header string formatting
        private HashSet<HeaderEntry> numberEntries = new HashSet<HeaderEntry>
        {
            HeaderEntry.Length,
            HeaderEntry.Height,
            HeaderEntry.FlangeHeight,
            HeaderEntry.FlangeThickness,
            HeaderEntry.WebThickness,
            HeaderEntry.Radius,
            HeaderEntry.WeightPerMeter,
            HeaderEntry.CoatingArea,
            HeaderEntry.WebMiterFront,
            HeaderEntry.WebMiterBack,
            HeaderEntry.FlangeMiterFront,
            HeaderEntry.FlangeMiterBack,
        };

        /// <summary>
        /// The provider is optional; when it is null, custom-property elements fall through to the
        /// built-in HeaderEntry lookup in GetEntry.
        /// </summary>
        internal DocumentHeader(PartData partData, ProfileData profileData, ICustomPropertyProvider propertyProvider = null)
        {
            this.PartData = partData;
            this.ProfileData = profileData;
            this.propertyProvider = propertyProvider;
        }

        /// <summary>
        /// Returns the header with one line per template element, each ended by AppendLine. Both
        /// passes call GetEntry, so the width from the first pass only fits if each call yields the
        /// same string. Example: numeric entries "6000.00" and "200.00" give a width of 7, so
        /// "200.00" is written as the two fixed spaces, one padding space and the value.
        /// </summary>
        internal string ToString(FormatTemplate template)
        {
            StringBuilder builder = new StringBuilder();

            // Two spaces as fixed start of a header line
            string spaces = "  ";

            // Determine the maximum length of the number entries.
            int maxNumberlength = template.HeaderElements.Where(elem => (elem.SourceEntry == SourceEntry.CustomProperty &&
                                                                         elem.EntryType != "PlainText") ||
                                                                        (elem.SourceEntry == SourceEntry.Auto &&
                                                                         numberEntries.Contains(elem.HeaderEntry)))
                                                          .Select(elem => GetEntry(elem, template.Settings.DecimalPlaces).Length)
                                                          .Aggregate(0, Math.Max);

            // Construct the entire header
            foreach (var elem in template.HeaderElements)
            {
                // Get entry
                string entry = GetEntry(elem, template.Settings.DecimalPlaces);

                // Padding is built only for numeric elements: custom properties of any type other
                // than PlainText, or Auto entries listed in numberEntries; every other element is
                // written left-aligned.
                StringBuilder spaces2 = new StringBuilder();

                // Pad with leading space if required
                if ((elem.SourceEntry == SourceEntry.CustomProperty &&
                     elem.EntryType != "PlainText") ||
                    (elem.SourceEntry == SourceEntry.Auto &&
                     numberEntries.Contains(elem.HeaderEntry)))
                {
                    // Runs zero times for the widest entry; with no numeric elements the width is
                    // 0, the Aggregate seed.
                    for (int i = 0; i < maxNumberlength - entry.Length; i++)
                    {
                        spaces2.Append(' ');
                    }
                }
                builder.AppendLine(spaces + spaces2 + entry);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Get the header entry corresponding to the used format.
        /// </summary>
        /// <param name="headerElement">The format information for this header entry.</param>
        /// <param name="decimals">The number of decimals to use for string conversion of numbers.</param>
        private string GetEntry(FormatHeaderElement headerElement, int decimals)
        {
            // Each converter rounds to the template's decimal places and formats with that fixed
            // digit count in invariant culture, so with 2 decimals 12 becomes "12.00".
            string ConvertDouble(double value) => Math.Round(value, decimals).ToString($"F{decimals}", CultureInfo.InvariantCulture);
            // Converts radians to degrees: π/4 with 2 decimals gives "45.00".
            string ConvertAngle(double value) => Math.Round((value / Math.PI) * 180.0, decimals).ToString($"F{decimals}", CultureInfo.InvariantCulture);
            // Multiplies by 1000 before rounding: 6.0 with 2 decimals gives "6000.00".
            string ConvertLength(double value) => Math.Round(value * 1000.0, decimals).ToString($"F{decimals}", CultureInfo.InvariantCulture);

            // Fixed
            if (headerElement.SourceEntry == SourceEntry.Fixed)
            {
                // Fixed elements write their identifier text verbatim.
                return headerElement.Identifier;
            }

            // Custom Property
            if (headerElement.SourceEntry == SourceEntry.CustomProperty && propertyProvider != null)
            {
                // The identifier is the property name passed to the provider.
                var value = propertyProvider.GetCustomProperty(headerElement.Identifier);
                // An EntryType other than these three leaves the element to the HeaderEntry switch
                // below, as does a null provider.
                switch (headerElement.EntryType)
                {
                    case "PlainText":
                        return value;
                    case "Length":
                        // A value that fails to parse is written as received, without conversion.
                        if (!double.TryParse(value, out double lval))
                            return value;

                        return ConvertLength(lval);

                    case "Angle":
                        if (!double.TryParse(value, out double adval))
                            return value;

                        return ConvertAngle(adval);
                }
            }

            // Default Property
            switch (headerElement.HeaderEntry)
            {
                // Text fields pass through unchanged; Quantity uses invariant culture; dimensions
                // go through ConvertLength, weight and coating area are only rounded, and miters
                // go through ConvertAngle.
                case HeaderEntry.OrderNumber:
                    return PartData.OrderNumber;
                case HeaderEntry.DrawingNumber:
                    return PartData.DrawingNumber;
                case HeaderEntry.PartNumber:
                    return PartData.PartNumber;
                case HeaderEntry.PositionNumber:
                    return PartData.PositionNumber;
                case HeaderEntry.Material:
                    return PartData.Material;
                case HeaderEntry.Quantity:
                    return PartData.Quantity.ToString(CultureInfo.InvariantCulture);
                case HeaderEntry.Profile:
                    return ProfileData.ProfileType;
                case HeaderEntry.ProfileAbbreviation:
                    return ProfileData.Abbreviation.ToString();
                case HeaderEntry.Length:
                    return ConvertLength(ProfileData.Length);
                case HeaderEntry.Height:
                    return ConvertLength(ProfileData.ProfileHeight);
                case HeaderEntry.FlangeHeight:
                    return ConvertLength(ProfileData.FlangeHeight);
                case HeaderEntry.FlangeThickness:
                    return ConvertLength(ProfileData.FlangeThickness);
                case HeaderEntry.WebThickness:
                    return ConvertLength(ProfileData.WebThickness);
                case HeaderEntry.Radius:
                    return ConvertLength(ProfileData.Radius);
                case HeaderEntry.WeightPerMeter:
                    return ConvertDouble(ProfileData.WeightPerMeter);
                case HeaderEntry.CoatingArea:
                    return ConvertDouble(ProfileData.CoatingAreaPerMeter);
                case HeaderEntry.WebMiterFront:
                    return ConvertAngle(ProfileData.MiterWebFront);
                case HeaderEntry.WebMiterBack:
                    return ConvertAngle(ProfileData.MiterWebBack);
                case HeaderEntry.FlangeMiterFront:
                    return ConvertAngle(ProfileData.MiterFlangeFront);
                case HeaderEntry.FlangeMiterBack:
                    return ConvertAngle(ProfileData.MiterFlangeBack);
                // PartInfo1 to PartInfo4 read indices 0 to 3 of ProfileData.PartInfo.
                case HeaderEntry.PartInfo1:
                    return ProfileData.PartInfo[0];
                case HeaderEntry.PartInfo2:
                    return ProfileData.PartInfo[1];
                case HeaderEntry.PartInfo3:
                    return ProfileData.PartInfo[2];
                case HeaderEntry.PartInfo4:
                    return ProfileData.PartInfo[3];
                // Any other HeaderEntry yields an empty line body after the two spaces.
                default:
                    return "";
            }
        }
    }

}
