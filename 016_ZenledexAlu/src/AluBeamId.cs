using System;
using System.Linq;
using System.Xml.Linq;
using Zenledex.Core;

namespace Zenledex.Alu
{
    /// <summary>
    /// Represents the ID of an aluminum beam.
    /// </summary>
    public class AluBeamId : IEquatable<AluBeamId>, IComparable<AluBeamId>
    {
        /// <summary>
        /// The identifier used when writing this instance to XML.
        /// </summary>
        internal const string ManufacturerKey = "Manufacturer";

        /// <summary>
        /// The identifier used when writing this instance to XML.
        /// </summary>
        internal const string SlotSizeKey = "SlotSize";

        /// <summary>
        /// The identifier used when writing this instance to XML.
        /// </summary>
        internal const string GridSizeKey = "GridSize";

        /// <summary>
        /// The identifier used when writing this instance to XML.
        /// </summary>
        internal const string NameKey = "Name";

        /// <summary>
        /// The identifier used when writing this instance to XML.
        /// </summary>
        internal const string AluBeamIdKey = "AluBeamId";

        /// <summary>
        /// Gets the manufacturer.
        /// </summary>
        public string Manufacturer
        {
            get;
        }

        /// <summary>
        /// Gets the slot size.
        /// </summary>
        public string SlotSize
        {
            get;
        }

        /// <summary>
        /// Gets the grid size.
        /// </summary>
        public string GridSize
        {
            get;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name
        {
            get;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AluBeamId"/> class.
        /// </summary>
        /// <param name="manufacturer">The manufacturer.</param>
        /// <param name="slotSize">The slot size.</param>
        /// <param name="gridSize">The grid size.</param>
        /// <param name="name">The name.</param>
        /// <exception cref="ArgumentNullException">One or more arguments are null</exception>
        public AluBeamId(string manufacturer, string slotSize, string gridSize, string name)
        {
            // All four parts must be non-null, because Equals, GetHashCode, CompareTo and ToString
            // use them without null checks. An empty string is accepted.
            Manufacturer = manufacturer ?? throw new ArgumentNullException(nameof(manufacturer));
            SlotSize = slotSize ?? throw new ArgumentNullException(nameof(slotSize));
            GridSize = gridSize ?? throw new ArgumentNullException(nameof(gridSize));
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AluBeamId"/> class from its XML representation.
        /// </summary>
        /// <param name="xml">The XML element.</param>
        /// <exception cref="ArgumentNullException">The xml element is null.</exception>
        /// <exception cref="ArgumentException">The xml element does not represent a valid aluminum beam ID.</exception>
        public AluBeamId(XElement xml)
        {
            if (xml == null)
                throw new ArgumentNullException(nameof(xml));

            // A missing child element gives null here, so the check below raises ArgumentException
            // rather than NullReferenceException. An empty element gives "" and passes.
            Manufacturer = xml.Element(ManufacturerKey)?.Value;
            SlotSize = xml.Element(SlotSizeKey)?.Value;
            GridSize = xml.Element(GridSizeKey)?.Value;
            Name = xml.Element(NameKey)?.Value;
            // Every part is checked before the constructor returns, so an instance built from XML
            // keeps the same non-null rule as the other constructor.
            if (Manufacturer == null || SlotSize == null || GridSize == null || Name == null)
                throw new ArgumentException(InternalStrings.XmlNoAluBeamId);
        }

        /// <summary>
        /// Converts this instance to XML.
        /// </summary>
        /// <returns>An <see cref="XElement"/> that represents this instance.</returns>
        public XElement ToXml()
        {
            // The element names are the same keys the XML constructor reads, so ToXml output can
            // be read back into an equal instance.
            return new XElement(AluBeamIdKey,
                new XElement(ManufacturerKey, Manufacturer),
                new XElement(SlotSizeKey, SlotSize),
                new XElement(GridSizeKey, GridSize),
                new XElement(NameKey, Name));
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(AluBeamId other)
            => other != null &&
                Manufacturer.Equals(other.Manufacturer, StringComparison.Ordinal) &&
                SlotSize.Equals(other.SlotSize, StringComparison.Ordinal) &&
                GridSize.Equals(other.GridSize, StringComparison.Ordinal) &&
                Name.Equals(other.Name, StringComparison.Ordinal);

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        public override bool Equals(object obj) => Equals(obj as AluBeamId);

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object" />.
        /// </returns>
        public override int GetHashCode() =>
            unchecked((((16777619 * 524287 + Manufacturer.GetHashCode()) * 524287 + SlotSize.GetHashCode()) * 524287 +
                GridSize.GetHashCode()) * 524287 + Name.GetHashCode());

        /// <summary>
        /// Compares this instance to another <see cref="AluBeamId"/>.
        /// </summary>
        /// <param name="other">The other <see cref="AluBeamId"/>.</param>
        /// <returns>
        /// Less than zero if this instance is less than the other instance, zero if they 
        /// are equal or greater than zero if this instance is greater than the other instance.
        /// </returns>
        public int CompareTo(AluBeamId other)
        {
            // A null other always sorts before this instance.
            if (other == null)
                return 1;

            // The order is manufacturer, then slot size, then grid size, then name. The first part
            // that differs decides, and later parts only break ties.
            int manuCmp = Manufacturer.CompareTo(other.Manufacturer);
            if (manuCmp != 0)
                return manuCmp;

            int slotCmp = SlotSize.CompareTo(other.SlotSize);
            if (slotCmp != 0)
                return slotCmp;

            int gridCmp = GridSize.CompareTo(other.GridSize);
            if (gridCmp != 0)
                return gridCmp;

            return Name.CompareTo(other.Name);
        }

        /// <summary>
        /// Returns a <see cref="T:System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String" /> that represents this instance.
        /// </returns>
        public override string ToString() => $"{Manufacturer} {SlotSize} {GridSize} {Name}";

        /// <summary>
        /// Gets a textual representation of this instance that can be used as a part number.
        /// </summary>
        /// <param name="cadInstance">The cad instance as identification for the invalid chars.</param>
        /// <returns>A sane <see cref="T:System.String" />.</returns>
        /// <exception cref="ArgumentNullException">The argument must not be null.</exception>
        public string ToSaneString(ICadInstance cadInstance)
        {
            if (cadInstance == null)
                throw new ArgumentNullException(nameof(cadInstance));

            // Each character found in InvalidNameChars becomes '-', so the length stays the same.
            // For example, if '/' is invalid, "M 8 40 A/B" becomes "M 8 40 A-B". Two IDs can map
            // to the same result.
            return new string(ToString().Select(c => cadInstance.InvalidNameChars.Contains(c) ? '-' : c).ToArray());
        }
    }
}
