/*
 * Identifies a steel profile by four values (region, type, series and size) and turns that key
 * into database lookups, template file paths, and text or XML forms. The three constructors check
 * input given as strings, as an enum or as an XML element, and the type text must parse to a
 * BeamType. Dimensions are read from the injected database only on the first access to
 * BaseDimensions and are then cached, so constructing an identifier never touches the database.
 * ToString and TryParse form a round trip with '%' between the fields as long as no field contains
 * '%'. ToXElement writes the same attribute names that the XML constructor reads.
 */
using Zenledex.Core.Common.Steel;
using Zenledex.Database;
using Zenledex.Part.Beams.Specific;
using ProfileManager.Models.Misc;
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Zenledex.Part.Beams.Allarel
{
    public class BeamIdentifier : IEquatable<BeamIdentifier>
    {
        /// <summary>
        /// Element and attribute names shared by ToXElement and the XML constructor. Renaming one
        /// of them makes XML that is already stored unreadable.
        /// </summary>
        internal static class XmlData
        {
            public const string XElementName = "BeamIdentifier";

            public const string RegionName = "Region";
            public const string TypeName = "Type";
            public const string SeriesName = "Series";
            public const string SizeName = "Size";
        }

        [Preset]
        public string Region { get; set; }

        [Preset]
        public BeamType Type { get; set; }

        [Preset]
        public string Series { get; set; }

        [Preset]
        public string Size { get; set; }

        /// <summary>
        /// Cache for the loaded dimensions. It stays null until BaseDimensions is first read. If
        /// LoadBaseBeamDimensions throws, nothing is assigned, so the next access tries the load
        /// again.
        /// </summary>
        private BaseBeamDimensions baseDimensions;
        /// <summary>
        /// The cached object keeps describing the key as it was at first access, even if Region,
        /// Type, Series or Size are set afterwards.
        /// </summary>
        internal BaseBeamDimensions BaseDimensions => this.baseDimensions ?? (this.baseDimensions = this.LoadBaseBeamDimensions());
        public IBaseBeamDimensions Dimensions => this.BaseDimensions;

        /// <summary>
        /// A null or empty argument throws ArgumentNullException, including the empty string.
        /// Region, type, series and size are checked in that order, so a missing size is reported
        /// before an unparsable type name.
        /// </summary>
        public BeamIdentifier(string region, string type, string series, string size)
        {
            this.Region = !string.IsNullOrEmpty(region) ? region : throw new ArgumentNullException(nameof(region));
            string actualType = !string.IsNullOrEmpty(type) ? type : throw new ArgumentNullException(nameof(type));
            this.Series = !string.IsNullOrEmpty(series) ? series : throw new ArgumentNullException(nameof(series));
            this.Size = !string.IsNullOrEmpty(size) ? size : throw new ArgumentNullException(nameof(size));

            // Enum.TryParse without ignoreCase is case-sensitive, so "I" parses and "i" throws
            // ArgumentException.
            if (!Enum.TryParse(actualType, out BeamType enumType))
            {
                throw new ArgumentException($"Given Type \"{actualType}\" is no valid BeamType.");
            }

            this.Type = enumType;
        }

        /// <summary>
        /// Enum values outside the declared members, such as a cast integer, are rejected before
        /// the strings are checked.
        /// </summary>
        public BeamIdentifier(string region, BeamType type, string series, string size)
        {
            if (!Enum.IsDefined(typeof(BeamType), type))
            {
                throw new ArgumentOutOfRangeException(nameof(type));
            }

            this.Region = !string.IsNullOrEmpty(region) ? region : throw new ArgumentNullException(nameof(region));
            this.Series = !string.IsNullOrEmpty(series) ? series : throw new ArgumentNullException(nameof(series));
            this.Size = !string.IsNullOrEmpty(size) ? size : throw new ArgumentNullException(nameof(size));

            this.Type = type;
        }

        /// <summary>
        /// Reads the four attributes that ToXElement writes. The element name must match exactly,
        /// and a missing attribute throws ArgumentException naming the field. Empty attribute
        /// values pass here, unlike in the string constructors.
        /// </summary>
        public BeamIdentifier(XElement xElement)
        {
            if (xElement.Name != XmlData.XElementName)
            {
                throw new ArgumentException("Invalid Attribute Name", nameof(xElement));
            }

            if (xElement.Attribute(XmlData.RegionName)?.Value is not string region)
            {
                throw new ArgumentException("Could not find region attribute", nameof(xElement));
            }

            if (xElement.Attribute(XmlData.TypeName)?.Value is not string type)
            {
                throw new ArgumentException("Could not find type attribute", nameof(xElement));
            }

            if (xElement.Attribute(XmlData.SeriesName)?.Value is not string series)
            {
                throw new ArgumentException("Could not find series attribute", nameof(xElement));
            }

            if (xElement.Attribute(XmlData.SizeName)?.Value is not string size)
            {
                throw new ArgumentException("Could not find size attribute", nameof(xElement));
            }

            this.Region = region;
            this.Series = series;
            this.Size = size;

            // An unparsable type name is reported against the element rather than as a parse
            // error.
            if (!Enum.TryParse(type, out BeamType parsedType))
            {
                throw new ArgumentException("Invalid beam type", nameof(xElement));
            }
            this.Type = parsedType;
        }

        /// <summary>
        /// Turns the size into a name fragment: "/" becomes "-" and spaces become "_", so "100 x
        /// 50/5" gives "100_x_50-5". All other characters pass through unchanged.
        /// </summary>
        public string GetSizeAsValidName() => this.Size.Replace("/", "-").Replace(" ", "_");

        /// <summary>
        /// The lookup uses only region, type name and series, so every size of one series gets the
        /// same template.
        /// </summary>
        public string GetProfileTemplatePath()
        {
            return new SteelBeamSource(PartSettings.InjectedDatabase).GetTemplatePath(this.Region, this.Type.ToString(), this.Series);
        }

        /// <summary>
        /// Builds DatabasePath/Profile/region/Bent/Legacy/series.SLDPRT from DatabaseSettings
        /// alone, without a database query. Type and size play no part in the path.
        /// </summary>
        public string GetBentProfileTemplatePath()
        {
            var invalidChars = Path.GetInvalidFileNameChars();

            // Each character listed by Path.GetInvalidFileNameChars becomes '-', so a series "A/B"
            // turns into "A-B" and cannot add a directory level.
            char RemoveInvalidChars(char c) => invalidChars.Contains(c) ? '-' : c;
            string RemoveInvalidCharsFromString(string s)
            {
                // Joins the mapped characters back into one string. An empty input gives an empty
                // string.
                return s.Select(c => RemoveInvalidChars(c)).Aggregate(string.Empty, (acc, next) => $"{acc}{next}");
            }

            var profilePart = Path.Combine(DatabaseSettings.DatabasePath, "Profile", RemoveInvalidCharsFromString(this.Region));
            var bentInfixPart = Path.Combine(profilePart, "Bent", "Legacy", $"{RemoveInvalidCharsFromString(this.Series)}.SLDPRT");
            return bentInfixPart;
        }

        /// <summary>
        /// Same rules as GetBentProfileTemplatePath, but without the Legacy folder:
        /// DatabasePath/Profile/region/Bent/series.SLDPRT.
        /// </summary>
        public string GetNewBentProfileTemplatePath()
        {
            var invalidChars = Path.GetInvalidFileNameChars();

            char RemoveInvalidChars(char c) => invalidChars.Contains(c) ? '-' : c;
            string RemoveInvalidCharsFromString(string s)
            {
                return s.Select(c => RemoveInvalidChars(c)).Aggregate(string.Empty, (acc, next) => $"{acc}{next}");
            }

            var profilePart = Path.Combine(DatabaseSettings.DatabasePath, "Profile", RemoveInvalidCharsFromString(this.Region));
            var bentInfixPart = Path.Combine(profilePart, "Bent", $"{RemoveInvalidCharsFromString(this.Series)}.SLDPRT");
            return bentInfixPart;
        }

        /// <summary>
        /// Fetches the raw dimensions and user properties for the full four-part key and wraps them
        /// in the dimensions class that matches Type. It is reached only through the BaseDimensions
        /// cache.
        /// </summary>
        private BaseBeamDimensions LoadBaseBeamDimensions()
        {
            var source = new SteelBeamSource(PartSettings.InjectedDatabase);
            var dimensions = source.GetDimensions(this.Region, this.Type.ToString(), this.Series, this.Size);
            var properties = source.GetUserProperties(this.Region, this.Type.ToString(), this.Series, this.Size);

            // Every BeamType member needs a case here. A value without one throws
            // ArgumentOutOfRangeException at the first dimension access, not at construction.
            return this.Type switch
            {
                BeamType.I => new DimensionsI(dimensions, properties),
                BeamType.L => new DimensionsL(dimensions, properties),
                BeamType.L_SHEET => new DimensionsLSheet(dimensions, properties),
                BeamType.U => new DimensionsU(dimensions, properties),
                BeamType.U_SHEET => new DimensionsUSheet(dimensions, properties),
                BeamType.FL => new DimensionsFL(dimensions, properties),
                BeamType.RERO => new DimensionsRERO(dimensions, properties),
                BeamType.RURO => new DimensionsRURO(dimensions, properties),
                BeamType.RUND => new DimensionsRUND(dimensions, properties),
                BeamType.T => new DimensionsT(dimensions, properties),
                BeamType.PLATE => new DimensionsSHEET(dimensions, properties),
                BeamType.CUSTOM => new DimensionsCustom(dimensions, properties),
                BeamType.WB => new DimensionsWB(dimensions, properties),
                BeamType.Z_SHEET => new DimensionsZSheet(dimensions, properties),
                _ => throw new ArgumentOutOfRangeException(nameof(Type), "New enum was added")
            };
        }

        /// <summary>
        /// Compares all four fields with ordinal, case-sensitive string equality. A null argument
        /// gives false.
        /// </summary>
        public bool Equals(BeamIdentifier other)
        {
            if (other == null)
            {
                return false;
            }

            return this.Region == other.Region
                && this.Type == other.Type
                && this.Series == other.Series
                && this.Size == other.Size;
        }

        /// <summary>
        /// True when region, type and series match, whatever the sizes, so it is also true for two
        /// equal identifiers. It tells a caller that at most the size differs. A null argument
        /// gives false.
        /// </summary>
        public bool DiffersMaybeInSize(BeamIdentifier other)
        {
            if (other == null)
            {
                return false;
            }

            return this.Region == other.Region
                && this.Type == other.Type
                && this.Series == other.Series;
        }

        public XElement ToXElement()
        {
            return new XElement(XmlData.XElementName,
                new XAttribute(XmlData.RegionName, this.Region),
                new XAttribute(XmlData.TypeName, this.Type.ToString()),
                new XAttribute(XmlData.SeriesName, this.Series),
                new XAttribute(XmlData.SizeName, this.Size));
        }

        /// <summary>
        /// Space-separated text meant for display. TryParse cannot read it back, since it splits
        /// only on '%'.
        /// </summary>
        public string ToUserString()
        {
            return $"{this.Region} {this.Type.ToString()} {this.Series} {this.Size}";
        }

        /// <summary>
        /// For example region EU, type I, series IPE and size 200 give "EU%I%IPE%200", which
        /// TryParse splits back into the same four values.
        /// </summary>
        public override string ToString()
        {
            char separator = '%';
            return $"{this.Region}{separator}{this.Type.ToString()}{separator}{this.Series}{separator}{this.Size}";
        }

        public static bool TryParse(string value, out BeamIdentifier id)
        {
            id = null;

            if (String.IsNullOrEmpty(value))
            {
                return false;
            }

            // Exactly four parts are required, so "EU%I%IPE" fails, and so does any string where a
            // field itself contains '%'.
            var splits = value.Split('%');

            if (splits.Length != 4)
            {
                return false;
            }

            // Constructor failures such as an empty part or an unknown type become a false result.
            // ArgumentNullException derives from ArgumentException, so those failures are caught
            // as well.
            try
            {
                id = new BeamIdentifier(splits[0], splits[1], splits[2], splits[3]);
            }
            catch (ArgumentException)
            {
                id = null;
                return false;
            }

            return true;
        }
    }
}
