using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;

namespace Zenledex.BoMLibrary.DataAccess
{
    /// <summary>
    /// Static class that provides methods to parse a XML definition and build the correct type of accessor.
    /// </summary>
    static class AccessKeyBuilder
    {
        /// <summary>
        /// Parses the given XML defintion and inits the correct type of <see cref="AbstractAccessKey"/>.
        /// </summary>
        /// <param name="xmlDefinition">The XML definition that was read from a file.</param>
        /// <returns>One of the following: An instance of <see cref="PublicAccessKey"/> or an instance of <see cref="StructuralAccessKey"/>.</returns>
        internal static AbstractAccessKey ParseXML(XElement xmlDefinition)
        {

            // Public accessors are tried before structural ones, so a local name found in both
            // enums would always resolve to a PublicAccessKey. The two enums currently share no
            // names.
            if (Enum.TryParse(xmlDefinition.Name.LocalName, out PublicAccessKey.PredefinedAccessors _))
            {
                // the given xmldefinition references a public accessor
                return new PublicAccessKey(xmlDefinition);
            }

            if (Enum.TryParse(xmlDefinition.Name.LocalName, out StructuralAccessKey.StructuralAccessors _))
            {
                // the given xmldefinition references a structural accessor
                return new StructuralAccessKey(xmlDefinition);
            }

            // Any element name outside both enums ends up here. The lookup is case-sensitive
            // because Enum.TryParse is called without ignoreCase.
            throw new ArgumentException("Parsing error: could not resolve accessor " + xmlDefinition.Name.LocalName);
        }

        /// <summary>
        /// Builds one key per enum member, with public keys first and structural keys after them.
        /// The keys come from the enum constructors, so they carry no XML data.
        /// </summary>
        internal static List<AbstractAccessKey> GetAllKeys()
        {
            List<AbstractAccessKey> keys = GetAllPublicKeys();
            keys.AddRange(GetAllStructuralKeys());
            return keys;
        }

        internal static List<AbstractAccessKey> GetAllPublicKeys()
        {
            List<AbstractAccessKey> keys = new List<AbstractAccessKey>();

            // The keys follow enum declaration order, so reordering PredefinedAccessors changes
            // the order of the returned list.
            foreach (PublicAccessKey.PredefinedAccessors accessor in Enum.GetValues(typeof(PublicAccessKey.PredefinedAccessors)).Cast<PublicAccessKey.PredefinedAccessors>())
            {
                keys.Add(new PublicAccessKey(accessor));
            }
            return keys;
        }
        internal static List<AbstractAccessKey> GetAllStructuralKeys()
        {
            List<AbstractAccessKey> keys = new List<AbstractAccessKey>();

            foreach (StructuralAccessKey.StructuralAccessors accessor in Enum.GetValues(typeof(StructuralAccessKey.StructuralAccessors)).Cast<StructuralAccessKey.StructuralAccessors>())
            {
                keys.Add(new StructuralAccessKey(accessor));
            }
            return keys;
        }
    }

    /// <summary>
    /// Sepcial accessor that deals with data stored in the object instance.
    /// </summary>
    public class PublicAccessKey : AbstractAccessKey
    {
        /// <summary>
        /// The key as it is written in the instance.
        /// </summary>
        public string Key { get; }
        /// <summary>
        /// Gets the defining accessor in the instance (see <see cref="PredefinedAccessors"/>).
        /// </summary>
        public PredefinedAccessors Accessor { get; }
        /// <summary>
        /// Gets the unit associated with the instance.
        /// </summary>
        internal UnitDescriptor UnitDescriptor { get; }

        /// <summary>
        /// The element's local name selects the accessor and its text becomes Key. An optional
        /// "unit" attribute overrides the default unit for that accessor.
        /// </summary>
        internal PublicAccessKey(XElement xmlDefinition) : base(xmlDefinition)
        {
            if (!Enum.TryParse(xmlDefinition.Name.LocalName, out PredefinedAccessors accessor))
            {
                throw new ArgumentException("Could not resolve accessor " + xmlDefinition.Name.LocalName, nameof(xmlDefinition));
            }
            Accessor = accessor;
            Key = xmlDefinition.Value;
            // A unit attribute that is missing or unparseable quietly falls back to the standard
            // descriptor, so a misspelled unit never raises an error. Enum.TryParse also accepts
            // numeric strings such as "3".
            if (xmlDefinition.Attribute("unit") != null && Enum.TryParse(xmlDefinition.Attribute("unit").Value, out UnitDescriptor descriptor))
            {
                UnitDescriptor = descriptor;
            }
            else
            {
                // StandardDescriptors must hold an entry for every PredefinedAccessors member, or
                // this lookup throws KeyNotFoundException. Add a mapping whenever the enum gains a
                // member.
                UnitDescriptor = Unit.StandardDescriptors[accessor];
            }
            
        }

        /// <summary>
        /// Enum-based keys have an empty Key, and UnitDescriptor stays at its default,
        /// UnitDescriptor.None, because no unit is ever assigned here.
        /// </summary>
        internal PublicAccessKey(PredefinedAccessors accessor) : base(accessor.ToString())
        {
            Accessor = accessor;
            Key = "";
        }
        /// <summary>
        /// Enumeration of the available accessors.
        /// </summary>
        public enum PredefinedAccessors
        {
            /// <summary>
            /// Accessor that references the identifier of an object (i.e. the name of the part).
            /// </summary>
            Identifier,
            /// <summary>
            /// Accessor that references the length of an object (internally stored in millimeter).
            /// </summary>
            Length,
            /// <summary>
            /// Accessor that references the width of an object (internally stored in millimeter).
            /// </summary>
            Width,
            /// <summary>
            /// Accessor that references the height of an object (internally stored in millimeter).
            /// </summary>
            Height,
            /// <summary>
            /// Accessor that references the material of an object.
            /// </summary>
            Material,
            /// <summary>
            /// Accessor that references the weight of an object (internally stored in kilogram).
            /// </summary>
            Weight,
            /// <summary>
            /// Accessor that references the gross weight of an object (internally stored in kilogram).
            /// </summary>
            GrossWeight,
            /// <summary>
            /// Accessor that references the net weight of an object (internally stored in kilogram).
            /// </summary>
            NetWeight,
            /// <summary>
            /// Accessor that references the type of an object (i.e. the geometrical shape).
            /// </summary>
            Type,
            /// <summary>
            /// Accessor that references the area of an object (internally stored in square meter).
            /// </summary>
            Area,
            /// <summary>
            /// Accessor that references the norm of an object.
            /// </summary>
            Norm,
            /// <summary>
            /// Accessor that references the name of an object.
            /// </summary>
            Name,
            /// <summary>
            /// Accessor that references the cut at the end of the web of some beams.
            /// </summary>
            CutWeb,
            /// <summary>
            /// Accessor that references the end cut of the flange of some beams.
            /// </summary>
            CutFlange,
            /// <summary>
            /// Accessor that references the quality of a screw.
            /// </summary>
            ScrewQuality,
            /// <summary>
            /// Accessor that references the type of the screw surface (i.e. "hot dip galvanized").
            /// </summary>
            ScrewSurface,
            /// <summary>
            /// Accessor that references a custom part number.
            /// </summary>
            PartNumber,
            /// <summary>
            /// Accessor that references the region an object belongs to.
            /// </summary>
            Region,
            /// <summary>
            /// Accessor that references the series of an object.
            /// </summary>
            Series,
            /// <summary>
            /// Accessor that references the size of an object.
            /// </summary>
            Size,
            /// <summary>
            /// Accessor that references custom data within an object.
            /// </summary>
            Other
        }
    }

    /// <summary>
    /// Special accessor that deals with data stored in the header of the bill of material.
    /// </summary>
    public class HeaderDataKey
    {
        public enum HeaderDataAccessor { AuthorName, AuthorCompany, AuthorCountry, AuthorCity, AuthorZipCode, AuthorStreet, AuthorHouseNumber, AuthorTelephone, CustomerName, CustomerCompany, CustomerCountry, CustomerCity, CustomerZipCode, CustomerStreet, CustomerHouseNumber, CustomerTelephone, Other }
        public readonly HeaderDataAccessor Accessor;
        public readonly string CustomKey;
        internal readonly uint column;
        internal readonly uint row;
        /// <summary>
        /// The element name must match a HeaderDataAccessor, and the element needs both a "column"
        /// and a "row" attribute holding unsigned integers.
        /// </summary>
        internal HeaderDataKey(XElement accessorBlock)
        {
            if (accessorBlock == null)
            {
                throw new ArgumentNullException(nameof(accessorBlock));
            }

            bool check = Enum.TryParse(accessorBlock.Name.LocalName, out HeaderDataAccessor accessor);

            if (!check)
            {
                throw new ArgumentException("Parsing error: Unknown element name: " + accessorBlock.Name.LocalName, nameof(accessorBlock));
            }
            Accessor = accessor;
            // The element text is kept only for Other. For every named accessor the text is
            // ignored and CustomKey is empty.
            CustomKey = Accessor == HeaderDataAccessor.Other ? accessorBlock.Value : string.Empty;

            // The non-short-circuit & makes both TryParse calls run, so row is always definitely
            // assigned. A missing attribute yields a null string and counts as a failure. A
            // negative or non-numeric value also fails, because uint.TryParse rejects it.
            check = uint.TryParse(accessorBlock.Attribute("column")?.Value, out uint column) & uint.TryParse(accessorBlock.Attribute("row")?.Value, out uint row);
            if (!check)
            {
                throw new ArgumentException("Parsing error: Could not read position", nameof(accessorBlock));
            }
            this.column = column;
            this.row = row;
        }

    }

    /// <summary>
    /// Accessors that deal with items in a structural context of the bill of material.
    /// </summary>
    internal class StructuralAccessKey: AbstractAccessKey
    {
        /// <summary>
        /// Gets the specific accessor this <see cref="StructuralAccessKey"/> maps to.
        /// </summary>
        internal StructuralAccessors Accessor { get;  }
        internal UnitDescriptor UnitDescriptor { get; }
        internal StructuralAccessKey(XElement xmlDefinition) : base(xmlDefinition)
        {
            // This repeats the name resolution done by AccessKeyBuilder, so the constructor can
            // also be called directly with any element.
            if (!Enum.TryParse(xmlDefinition.Name.LocalName, out StructuralAccessors accessor))
            {
                throw new ArgumentException("Could not resolve accessor " + xmlDefinition.Name.LocalName, nameof(xmlDefinition));
            }

            Accessor = accessor;
            // The unit rules match PublicAccessKey: an invalid or missing "unit" attribute falls
            // back to the default in SturcturalDescriptors.
            if (xmlDefinition.Attribute("unit") != null && Enum.TryParse(xmlDefinition.Attribute("unit").Value, out UnitDescriptor descriptor))
            {
                UnitDescriptor = descriptor;
            }
            else
            {
                // SturcturalDescriptors needs an entry for every StructuralAccessors member,
                // otherwise a KeyNotFoundException is thrown.
                UnitDescriptor = Unit.SturcturalDescriptors[accessor];
            }

        }

        /// <summary>
        /// Keys built from the enum always use UnitDescriptor.None. They ignore the per-accessor
        /// defaults, so their abbreviation is empty.
        /// </summary>
        internal StructuralAccessKey(StructuralAccessors accessor) : base(accessor.ToString())
        {
            Accessor = accessor;
            UnitDescriptor = UnitDescriptor.None;
        }

        internal enum StructuralAccessors
        {
            PosNr,
            HierarchicalPosNr,
            Quantity,
            SumWeight,
            TradeWeight,
            Hierarchy
        }

    }


}
