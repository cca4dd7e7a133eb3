/*
 * Wraps the dimension and user-property dictionaries from an IBeamSource in typed accessors per
 * profile type. LoadDimensions fetches both dictionaries for a BeamId and picks the subclass from
 * BeamId.Type. Each subclass maps Width and Height to its own keys, and ApplyOffset in
 * MfConstruction scales parallel offsets by them. Values are read from the dictionary on every
 * property access, so a missing required key only surfaces when that property is read. Optional
 * keys go through GetOptionalDimension and yield null.
 */
using System;
using System.Collections.Generic;
using Zenledex.Core.Common.Steel;

namespace Zenledex.Part.NewBeam.Dimensions
{
    public class SheetDimensions : BeamDimensions
    {
        /// <summary>
        /// These are required keys: reading either property throws if the source supplied no
        /// "Width" or "Height" entry.
        /// </summary>
        public override double Width => Dimensions["Width"];
        public override double Height => Dimensions["Height"];

        public SheetDimensions(IReadOnlyDictionary<string, double> dimensions, IReadOnlyDictionary<string, string> userProperties) : base(dimensions, userProperties)
        { }
    }

    public abstract class BeamDimensions
    {
        public IReadOnlyDictionary<string, double> Dimensions { get; }

        public IReadOnlyDictionary<string, string> UserProperties { get; }

        /// <summary>
        /// Shared by all subclasses; like every indexer read here, it throws if "U" (or "Masse" for
        /// Mass) is absent.
        /// </summary>
        public double CoatingArea => Dimensions["U"];

        public double Mass => Dimensions["Masse"];

        public abstract double Width { get; }

        public abstract double Height { get; }

        /// <summary>
        /// Default centroid at the profile origin; LDimensions overrides both with values from the
        /// source.
        /// </summary>
        public virtual double CentroidX => 0;

        public virtual double CentroidY => 0;
        
        /// <summary>
        /// Both dictionaries are stored as given; null for either throws, so every property can
        /// index them without a null check.
        /// </summary>
        protected BeamDimensions(IReadOnlyDictionary<string, double> dimensions, IReadOnlyDictionary<string, string> userProperties)
        {
            Dimensions = dimensions ?? throw new ArgumentNullException(nameof(dimensions));
            UserProperties = userProperties ?? throw new ArgumentNullException(nameof(userProperties));
        }
        
        /// <summary>
        /// Returns null instead of throwing when the key is missing; for example, an IDimensions
        /// profile without "DL" gives HoleDiameter == null.
        /// </summary>
        protected double? GetOptionalDimension(string key)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));

            return Dimensions.TryGetValue(key, out var result)
                ? (double?)result
                : null;
        }
        
        /// <summary>
        /// Factory used by SetPosition and every create method in MfConstruction. It makes two
        /// source calls, then switches on BeamId.Type. Any BeamType value not listed falls to the
        /// default branch and throws ArgumentOutOfRangeException.
        /// </summary>
        public static BeamDimensions LoadDimensions(BeamId beamId, IBeamSource beamSource)
        {
            if (beamId == null)
                throw new ArgumentNullException(nameof(beamId));

            if (beamSource == null)
                throw new ArgumentNullException(nameof(beamSource));

            // If the source returns null for either dictionary, the chosen subclass throws
            // ArgumentNullException through the base constructor.
            var dimensions = beamSource.GetDimensions(beamId);
            var userProperties = beamSource.GetUserProperties(beamId);

            switch (beamId.Type)
            {
                case BeamType.Custom:
                    return new CustomDimensions(dimensions, userProperties);
                case BeamType.Flat:
                    return new FlDimensions(dimensions, userProperties);
                case BeamType.I:
                    return new IDimensions(dimensions, userProperties);
                case BeamType.L:
                    return new LDimensions(dimensions, userProperties);
                case BeamType.Rero:
                    return new ReroDimensions(dimensions, userProperties);
                case BeamType.Rund:
                    return new RundDimensions(dimensions, userProperties);
                case BeamType.Ruro:
                    return new RuroDimensions(dimensions, userProperties);
                case BeamType.T:
                    return new TDimensions(dimensions, userProperties);
                case BeamType.U:
                    return new UDimensions(dimensions, userProperties);
                case BeamType.Sheet_Metal:
                    return new SheetDimensions(dimensions, userProperties);
                default:
                    throw new ArgumentOutOfRangeException(nameof(beamId), "Invalid beam type.");
            }
        }
    }


    public class CustomDimensions : BeamDimensions
    {
        public override double Width => Dimensions["Breite"];
        public override double Height => Dimensions["Hoehe"];

        public CustomDimensions(IReadOnlyDictionary<string, double> dimensions, IReadOnlyDictionary<string, string> userProperties) : base(dimensions, userProperties)
        { }
    }

    public class FlDimensions : BeamDimensions
    {
        /// <summary>
        /// For this type, the Height used by parallel offsets is the "Dicke" entry; for example,
        /// Breite 100 and Dicke 10 give a Bottom offset of 5 along local y.
        /// </summary>
        public override double Width => Dimensions["Breite"];
        public override double Height => Dimensions["Dicke"];

        public FlDimensions(IReadOnlyDictionary<string, double> dimensions, IReadOnlyDictionary<string, string> userProperties) : base(dimensions, userProperties)
        { }
    }

    public class IDimensions : BeamDimensions
    {
        public override double Width => Dimensions["Breite"];

        public override double Height => Dimensions["Hoehe"];

        public double WebThickness => Dimensions["Stegdicke"];

        public double FlangeThickness => Dimensions["Flanschdicke"];

        /// <summary>
        /// Optional profile entries return null when the source omits the key, unlike Width,
        /// Height, WebThickness and FlangeThickness, which throw.
        /// </summary>
        public double? InnerRadius => GetOptionalDimension("Radius");

        public double? HoleDiameter => GetOptionalDimension("DL");

        public double? TracingDimension => GetOptionalDimension("W");

        public double? OldTracingDimension => GetOptionalDimension("W1");

        public double? Slope => GetOptionalDimension("Neigung");
        
        public double? OuterRadius => GetOptionalDimension("Aussenradius");
        
        public double? FlangeMeasurePosition => GetOptionalDimension("FP");

        public IDimensions(IReadOnlyDictionary<string, double> dimensions, IReadOnlyDictionary<string, string> userProperties) : base(dimensions, userProperties)
        { }
    }

    public class LDimensions : BeamDimensions
    {
        /// <summary>
        /// Width comes from "B" and Height from "A", so a parallel offset shifts by half of B along
        /// local x and half of A along local y.
        /// </summary>
        public override double Width => Dimensions["B"];

        public override double Height => Dimensions["A"];

        public double Thickness => Dimensions["Dicke"];

        /// <summary>
        /// Unlike in IDimensions, InnerRadius is required here and throws if "Radius" is missing.
        /// </summary>
        public double InnerRadius => Dimensions["Radius"];

        /// <summary>
        /// Overrides the zero default, so CentroidX/Y of an L profile return the source's "EX" and
        /// "EY" values.
        /// </summary>
        public override double CentroidX => Dimensions["EX"];

        public override double CentroidY => Dimensions["EY"];

        public double? LongHoleDiameter => GetOptionalDimension("DL1");

        public double? ShortHoleDiameter => GetOptionalDimension("DL2");

        public double? LongInnerTracingDimension => GetOptionalDimension("W1");

        public double? LongOuterTracingDimension => GetOptionalDimension("W2");

        public double? ShortTracingDimension => GetOptionalDimension("W3");

        public double? OuterRadius => GetOptionalDimension("Aussenradius");
        
        public double? OuterCornerRadius => GetOptionalDimension("Eckenradius");
        
        public LDimensions(IReadOnlyDictionary<string, double> dimensions, IReadOnlyDictionary<string, string> userProperties) : base(dimensions, userProperties)
        { }
    }
}
