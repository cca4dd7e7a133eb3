/*
 * Stores a numeric value with a unit descriptor and converts it between descriptors of the same
 * unit type. Each descriptor has a factor relative to its type's standard unit, and conversion
 * divides by the old factor and multiplies by the new one. GetTypeForDescriptor sorts descriptors
 * into unit types, and a conversion that would cross types is refused. The file also supplies the
 * default descriptors that access keys fall back to when their XML has no usable unit attribute,
 * and the bracketed abbreviations shown for a key's unit.
 */
using System;
using System.Collections.Generic;

namespace Zenledex.BoMLibrary.DataAccess
{

    /// <summary>
    /// Descriptor of the unit associated with the value in a <see cref="Unit"/>.
    /// </summary>
    internal enum UnitDescriptor { None, Millimeter, Meter, Inch, Foot, Degree, Radians, SquareMeter, SquareMillimeter, SquareInch, SquareFoot, Gram, Kilogram, Ton, Pound };

    /// <summary>
    /// The unit type that an <see cref="UnitDescriptor"/> belongs to. Different unit types are incompatible to each other.
    /// </summary>
    internal enum UnitType { Length, Weight, Angle, Surface, Data }
    /// <summary>
    /// A value with an appropriate descriptor.
    /// </summary>
    internal class Unit
    {
        /// <summary>
        /// Maps each unit type to its standard descriptor, which is the one whose entry in
        /// factorToStandardDescriptor is 1. Data has no entry here.
        /// </summary>
        private static Dictionary<UnitType, UnitDescriptor> standardUnits = new Dictionary<UnitType, UnitDescriptor>()
        {
            {UnitType.Length, UnitDescriptor.Millimeter },
            {UnitType.Weight, UnitDescriptor.Kilogram  },
            {UnitType.Surface, UnitDescriptor.SquareMeter  },
            {UnitType.Angle, UnitDescriptor.Degree  }
        };

        /// <summary>
        /// Fallback used by PublicAccessKey when the XML element has no "unit" attribute or its
        /// value is not a UnitDescriptor name. All 21 PredefinedAccessors have an entry. An
        /// accessor added to the enum without an entry here makes that indexer lookup throw
        /// KeyNotFoundException.
        /// </summary>
        internal static Dictionary<PublicAccessKey.PredefinedAccessors, UnitDescriptor> StandardDescriptors = new Dictionary<PublicAccessKey.PredefinedAccessors, UnitDescriptor>()
        {
            {PublicAccessKey.PredefinedAccessors.Identifier, UnitDescriptor.None},
            {PublicAccessKey.PredefinedAccessors.Length, UnitDescriptor.Millimeter},
            {PublicAccessKey.PredefinedAccessors.Width, UnitDescriptor.Millimeter},
            {PublicAccessKey.PredefinedAccessors.Height, UnitDescriptor.Millimeter},
            {PublicAccessKey.PredefinedAccessors.Material, UnitDescriptor.None},
            {PublicAccessKey.PredefinedAccessors.Weight, UnitDescriptor.Kilogram},
            {PublicAccessKey.PredefinedAccessors.GrossWeight, UnitDescriptor.Kilogram},
            {PublicAccessKey.PredefinedAccessors.NetWeight, UnitDescriptor.Kilogram},
            {PublicAccessKey.PredefinedAccessors.Type, UnitDescriptor.None},
            {PublicAccessKey.PredefinedAccessors.Area, UnitDescriptor.SquareMeter},
            {PublicAccessKey.PredefinedAccessors.Norm, UnitDescriptor.None},
            {PublicAccessKey.PredefinedAccessors.Name, UnitDescriptor.None},
            {PublicAccessKey.PredefinedAccessors.CutWeb, UnitDescriptor.Degree},
            {PublicAccessKey.PredefinedAccessors.CutFlange, UnitDescriptor.Degree},
            {PublicAccessKey.PredefinedAccessors.ScrewQuality, UnitDescriptor.None},
            {PublicAccessKey.PredefinedAccessors.ScrewSurface, UnitDescriptor.None},
            {PublicAccessKey.PredefinedAccessors.PartNumber, UnitDescriptor.None},
            {PublicAccessKey.PredefinedAccessors.Region, UnitDescriptor.None},
            {PublicAccessKey.PredefinedAccessors.Series, UnitDescriptor.None},
            {PublicAccessKey.PredefinedAccessors.Size, UnitDescriptor.None},
            {PublicAccessKey.PredefinedAccessors.Other, UnitDescriptor.None},
        };

        /// <summary>
        /// Fallback used by StructuralAccessKey for XML definitions. All six StructuralAccessors
        /// are covered, and an entry is required for the same reason as in StandardDescriptors.
        /// </summary>
        internal static Dictionary<StructuralAccessKey.StructuralAccessors, UnitDescriptor> SturcturalDescriptors = new Dictionary<StructuralAccessKey.StructuralAccessors, UnitDescriptor>()
        {
            {StructuralAccessKey.StructuralAccessors.PosNr, UnitDescriptor.None},
            {StructuralAccessKey.StructuralAccessors.HierarchicalPosNr, UnitDescriptor.None},
            {StructuralAccessKey.StructuralAccessors.Quantity, UnitDescriptor.None},
            {StructuralAccessKey.StructuralAccessors.SumWeight, UnitDescriptor.Kilogram},
            {StructuralAccessKey.StructuralAccessors.TradeWeight, UnitDescriptor.Kilogram},
            {StructuralAccessKey.StructuralAccessors.Hierarchy, UnitDescriptor.None},
        };

        /// <summary>
        /// Number of units of this descriptor that make one standard unit of its type. For example,
        /// 1 m² = 1,000,000 mm² and 1 kg = 2.20462 lb. None uses 1 so that data values pass through
        /// unchanged.
        /// </summary>
        private static Dictionary<UnitDescriptor, double> factorToStandardDescriptor = new Dictionary<UnitDescriptor, double>()
        { 
             {UnitDescriptor.Millimeter, 1 },
             {UnitDescriptor.Meter, 0.001 },
             {UnitDescriptor.Inch, 0.0393701 },
             {UnitDescriptor.Foot, 0.00328084 },
             {UnitDescriptor.Degree, 1 },
             {UnitDescriptor.Radians, 0.0174533 },
             {UnitDescriptor.SquareMeter, 1 },
             {UnitDescriptor.SquareMillimeter, 1000000 },
             {UnitDescriptor.SquareInch, 1550 },
             {UnitDescriptor.SquareFoot, 10.7639 },
             {UnitDescriptor.Gram, 1000 },
             {UnitDescriptor.Kilogram, 1 },
             {UnitDescriptor.Ton, 0.001 },
             {UnitDescriptor.Pound, 2.20462 },
             {UnitDescriptor.None, 1 }
        };
        /// <summary>
        /// Fixed at construction. ChangeDescriptor only moves between descriptors that map to this
        /// type.
        /// </summary>
        internal UnitType UnitType { get; }
        internal UnitDescriptor UnitDescriptor { get; private set; }
        internal double Value { get; private set; }

        /// <summary>
        /// GetTypeForDescriptor runs first, so a descriptor outside the enum throws before any
        /// property is set.
        /// </summary>
        internal Unit(UnitDescriptor unitDescriptor, double value)
        {
            UnitType = GetTypeForDescriptor(unitDescriptor);
            UnitDescriptor = unitDescriptor;
            Value = value;
        }

        internal void ChangeDescriptor(UnitDescriptor descriptor)
        {
            // Returning early for an identical descriptor keeps the value free of floating-point
            // drift from dividing and multiplying by the same factor.
            if (UnitDescriptor == descriptor)
            {
                return;
            }
            // A mismatch throws and leaves both Value and UnitDescriptor unchanged. For example,
            // Kilogram to Meter is rejected because Weight is not Length.
            if (GetTypeForDescriptor(descriptor) != UnitType)
            {
                throw new ArgumentException($"Incompatible unit type: Cannot convert from {UnitDescriptor} to {descriptor}");
            }
            // The value goes to the standard unit first, then to the target unit. For example,
            // 2500 mm to Meter gives 2500 / 1 * 0.001 = 2.5. 2 m to Inch gives 2 / 0.001 *
            // 0.0393701 = 78.7402.
            Value = Value / factorToStandardDescriptor[UnitDescriptor] * factorToStandardDescriptor[descriptor];
            UnitDescriptor = descriptor;
        }

        /// <summary>
        /// The single source of unit-type grouping, used both when constructing a Unit and when
        /// checking a conversion.
        /// </summary>
        internal static UnitType GetTypeForDescriptor(UnitDescriptor descriptor)
        {
            switch (descriptor)
            {
                case UnitDescriptor.Millimeter:
                case UnitDescriptor.Meter:
                case UnitDescriptor.Foot:
                case UnitDescriptor.Inch:
                    return UnitType.Length;
                case UnitDescriptor.Degree:
                case UnitDescriptor.Radians:
                    return UnitType.Angle;
                case UnitDescriptor.SquareMeter:
                case UnitDescriptor.SquareMillimeter:
                case UnitDescriptor.SquareInch:
                case UnitDescriptor.SquareFoot:
                    return UnitType.Surface;
                case UnitDescriptor.Gram:
                case UnitDescriptor.Kilogram:
                case UnitDescriptor.Ton:
                case UnitDescriptor.Pound:
                    return UnitType.Weight;
                // None counts as plain data, so it can only be "converted" to None, which
                // ChangeDescriptor handles by returning early.
                case UnitDescriptor.None:
                    return UnitType.Data;
                // Only reached by integer values cast to UnitDescriptor that name no member.
                default:
                    throw new ArgumentException("Unknown descriptor");
            }
        }

        internal static string GetAbbreviation(UnitDescriptor unitDescriptor)
        {
            // Unitless values get no brackets at all, so a column for such a key shows no unit
            // suffix.
            if (unitDescriptor == UnitDescriptor.None)
            {
                return "";
            }
            // Every other descriptor is wrapped in brackets. For example, Kilogram gives "[kg]". A
            // cast value that matches no case would give "[]".
            var sb = new System.Text.StringBuilder();
            sb.Append('[');
            switch (unitDescriptor)
            {
                case UnitDescriptor.Millimeter:
                    sb.Append("mm");
                    break;
                case UnitDescriptor.Meter:
                    sb.Append("m");
                    break;
                case UnitDescriptor.Inch:
                    sb.Append("in");
                    break;
                case UnitDescriptor.Foot:
                    sb.Append("ft");
                    break;
                case UnitDescriptor.Degree:
                    sb.Append("°");
                    break;
                case UnitDescriptor.Radians:
                    sb.Append("rad");
                    break;
                case UnitDescriptor.SquareMeter:
                    sb.Append("m²");
                    break;
                case UnitDescriptor.SquareMillimeter:
                    sb.Append("mm²");
                    break;
                case UnitDescriptor.SquareInch:
                    sb.Append("in²");
                    break;
                case UnitDescriptor.SquareFoot:
                    sb.Append("ft²");
                    break;
                case UnitDescriptor.Gram:
                    sb.Append("g");
                    break;
                case UnitDescriptor.Kilogram:
                    sb.Append("kg");
                    break;
                case UnitDescriptor.Ton:
                    sb.Append("t");
                    break;
                case UnitDescriptor.Pound:
                    sb.Append("lb");
                    break;
            }
            sb.Append(']');
            return sb.ToString();
        }

        /// <summary>
        /// Only PublicAccessKey and StructuralAccessKey carry a descriptor, so any other
        /// AbstractAccessKey gets the empty string. Keys built from the enum-only constructors give
        /// "" as well. The public one leaves UnitDescriptor at its default, None, and the
        /// structural one sets None explicitly.
        /// </summary>
        internal static string GetAccessKeyAbbreviation(AbstractAccessKey accessKey)
        {
            if (accessKey is PublicAccessKey pub)
            {
                return GetAbbreviation(pub.UnitDescriptor);
            }
            if (accessKey is StructuralAccessKey structural)
            {
                return GetAbbreviation(structural.UnitDescriptor);
            }
            return "";
        }
    }
}
