namespace DStVAssistant.NumericalControl.NcBeams;

using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Common.Steel;
using Zenledex.Core.CompatibilityLayer.Geometry;
using Zenledex.Core.Numerics;
using static Zenledex.Core.Solidworks;
using Zenledex.Core.Wrapper.FeatureData;
using Zenledex.Core.Wrapper.Sketches;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using Zenledex.Part.Beams;
using Zenledex.Part.Beams.Allarel;
using Zenledex.Part.Beams.Specific;
using NumericalControl.Signatures;
using System;
using System.Collections.Generic;
using System.Linq;

public class DStVNcBeam : INcBeam, Zenledex.NumericalControl.DSTV.Document.ICustomPropertyProvider, IThreadDataProvider
{
    private readonly SteelBeam steelBeam;
    private readonly bool usePartLevelBody;

    /// <summary>
    /// This starts as an empty PartData and is filled in from outside before the file is written.
    /// </summary>
    internal Zenledex.NumericalControl.DSTV.Document.PartData NcPartData { get; set; } = new();

    public DStVNcBeam(SteelBeam steelBeam, bool usePartLevelBody)
    {
        this.steelBeam = steelBeam;
        this.usePartLevelBody = usePartLevelBody;
    }

    public CoordinateSystem NcCoordinates
    {
        get
        {
            // The false argument is passed the same way to all three point queries so that start,
            // end and midpoints are read in one consistent context.
            Point start = this.steelBeam.GetStartPoint(false);
            Point end = this.steelBeam.GetEndPoint(false);
            var (midpointS, midpointX, midpointY) = this.steelBeam.GetAllMidPoints(false);
            Vector vectorS = end.Subtract(start).Normalize();
            Vector vectorX = midpointX.Subtract(midpointS).Normalize();
            Vector vectorY = midpointY.Subtract(midpointS).Normalize();

            // The origin is always the start point. Only the axis order and signs change per type:
            // L keeps S, X, Y; P flips Y; U and V reverse S and swap X and Y; every other type
            // keeps S but swaps X and Y with X flipped.
            return this.TypeAbbreviation switch
            {
                NcBeamType.L => new CoordinateSystem(vectorS, vectorX, vectorY, start),
                NcBeamType.P => new CoordinateSystem(vectorS, vectorX, vectorY.Scale(-1), start),
                NcBeamType.U => new CoordinateSystem(vectorS.Scale(-1), vectorY, vectorX, start),
                NcBeamType.V => new CoordinateSystem(vectorS.Scale(-1), vectorY, vectorX, start),
                _ => new CoordinateSystem(vectorS, vectorY, vectorX.Scale(-1), start),
            };
        }
    }

    /// <summary>
    /// Gets the body to the beam.
    /// </summary>
    /// <returns>The body.</returns>
    public IBody BeamBody
    {
        get
        {
            // With the part-level body, the first body in part context is used, and indexing [0]
            // throws if the component has none.
            if (!usePartLevelBody)
            {
                return new CommonBody(this.steelBeam.Component.GetBody());
            }
            else
            {
                return new CommonBody(this.steelBeam.Component.GetBodiesInPartContext()[0]);
            }
        }
    }

    /// <summary>
    /// The size of the profile (based on the SW identifier).
    /// </summary>
    public string ProfileSize
    {
        get { return this.steelBeam.Identifier.Size; }
    }

    /// <summary>
    /// The StB type abbreviation (based on the SW identifier).
    /// </summary>
    public NcBeamType TypeAbbreviation
    {
        get
        {
            // Any beam type not listed falls through to S, the same code that BeamType.U gets.
            return this.steelBeam.Identifier.Type switch
            {
                BeamType.I => NcBeamType.I,
                BeamType.L => NcBeamType.U,
                BeamType.Rect => NcBeamType.K,
                BeamType.RHSCor => NcBeamType.L,
                BeamType.Round => NcBeamType.R,
                BeamType.Ro => NcBeamType.O,
                BeamType.T => NcBeamType.V,
                BeamType.Tub => NcBeamType.P,
                BeamType.U => NcBeamType.S,
                _ => NcBeamType.S,
            };
        }
    }

    /// <summary>
    /// The width of the beam (height in y for this library).
    /// </summary>
    public double Width
    {
        get
        {
            // For RHSCor the two library dimensions are read the other way round; Height below
            // mirrors this, so both properties must change together.
            return steelBeam.Identifier.Type != BeamType.RHSCor 
                ? this.steelBeam.Identifier.Dimensions.HeightInY
                : this.steelBeam.Identifier.Dimensions.WidthInX; 
        }
    } 

    /// <summary>
    /// The height of the beam (width in x for this library).
    /// </summary>
    public double Height
    {
        get
        {
            return steelBeam.Identifier.Type != BeamType.RHSCor
                ? this.steelBeam.Identifier.Dimensions.WidthInX
                : this.steelBeam.Identifier.Dimensions.HeightInY;
        }
    }

    /// <summary>
    /// The original length of the beam (in z).
    /// </summary>
    public double Length
    {
        get
        {
            return this.steelBeam.GetRawLength();
        }
    }

    /// <summary>
    /// Gets the flange thickness of the beam.
    /// If no flange is available, 0 is returned.
    /// </summary>
    public double FlangeThickness
    {
        get
        {
            // For T dimensions the flange value comes from WebThickness, and WebThickness below
            // takes FlangeThickness. Any shape not listed yields 0.
            return this.steelBeam.Identifier.Dimensions switch
            {
                DimensionsI di => di.FlangeThickness,
                DimensionsL dl => dl.FlangeThickness,
                DimensionsRERO dr => dr.Thickness,
                DimensionsT tp => tp.WebThickness,
                DimensionsU du => du.FlangeThickness,
                _ => 0d
            };
        }
    }

    /// <summary>
    /// Gets the web thickness of the beam.
    /// WebThickness is 0 if there is no web.
    /// For all beams with giver dimensions, there exists a web.
    /// </summary>
    public double WebThickness
    {
        get
        {
            return this.steelBeam.Identifier.Dimensions switch
            {
                DimensionsFL df => df.HeightInY,
                DimensionsI di => di.WebThickness,
                DimensionsL dl => dl.WebThickness,
                DimensionsRERO dr => dr.Thickness,
                DimensionsT tp => tp.FlangeThickness,
                DimensionsU du => du.WebThickness,
                _ => 0d
            };
        }
    }

    /// <summary>
    /// Gets the radius of the beam.
    /// This means the outer radius of round profiles but the inner radius of all other beams.
    /// Else, a 0 is returned.
    /// </summary>
    public double Radius
    {
        get
        {
            IBaseBeamDimensions dim = this.steelBeam.Identifier.Dimensions;
            if (dim is DimensionsI di)
            {
                return di.TryGetInnerRadius(out double radius)
                    ? radius
                    : 0d;
            }
            else if (dim is DimensionsL dl)
            {
                return dl.InnerRadius;
            }
            else if (dim is DimensionsRERO dr)
            {
                return dr.RoundingRadius;
            }
            else if (dim is DimensionsRUND dro)
            {
                // Round shapes report their outer radius as half the diameter, so a diameter of 60
                // gives 30.
                return dro.Diameter / 2d;
            }
            else if (dim is DimensionsRURO dru)
            {
                return dru.Diameter / 2d;
            }
            else if (dim is DimensionsT tp)
            {
                return tp.InnerRadius;
            }
            else if (dim is DimensionsU du)
            {
                return du.InnerRadius;
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// The angles of the start miter cuts.
    /// </summary>
    public (double startMiterWeb, double startMiterFlange) StartMiterAngles => (new MiterAngles(steelBeam).FrontWebAngle, new MiterAngles(steelBeam).FrontFlangeAngle);

    /// <summary>
    /// The angles of the end miter cuts.
    /// </summary>
    public (double endMiterWeb, double endMiterFlange) EndMiterAngles => (new MiterAngles(steelBeam).EndWebAngle, new MiterAngles(steelBeam).EndFlangeAngle);

    /// <summary>
    /// Gets the weight of the beam in kg/m
    /// </summary>
    public double WeightPerMeter
    {
        get { return this.steelBeam.Identifier.Dimensions.Mass; }
    }

    /// <summary>
    /// Gets the coating area of the beam in mm²/m.
    /// </summary>
    public double CoatingArea
    {
        get { return this.steelBeam.Identifier.Dimensions.CoatingArea; }
    }

    /// <summary>
    /// Information about the part (number, description, material, quantity).
    /// </summary>
    public string[] PartInfo
    {
        get
        {
            // There is always one slot each for number, description, material and quantity, in
            // that order, and all four are empty here.
            return ["", "", "", ""];
        }
    }

    /// <summary>
    /// Gets all information that is not read from the beam geometry when the file is generated.
    /// </summary>
    public Zenledex.NumericalControl.DSTV.Document.PartData GetPartData()
    {
        // The stored instance itself is returned, so changes made by the caller show up in
        // NcPartData.
        return this.NcPartData;
    }

    /// <summary>
    /// Gets a custom property of the beam.
    /// </summary>
    /// <param name="key">The name of the property.</param>
    /// <returns>The property value or an empty string if not set.</returns>
    public string GetCustomProperty(string key)
    {
        // The empty configuration name selects the document-level custom properties rather than
        // those of a configuration.
        return this.steelBeam.Component.GetModelDoc().GetCustomPropertyManager("").GetStringPropertyOrEmpty(key);
    }

    public List<ISignatureElement> GetSignatures()
    {
        // Features that are not sketches map to null and are filtered out, as are sketches that
        // fail signature validation. The validation outputs are discarded.
        return this.steelBeam.Component.GetFeatures()
                .Select(feat => feat.GetAsSpecificFeature<Sketch>())
                .Where(sketch => sketch is not null && DStVAssistant.NumericalControl.Signatures.SignatureSketch.Validate(sketch, out SketchLine _, out SketchText _))
                .Select(sketch => new SignatureSketch(sketch))
                .ToList<ISignatureElement>();
    }

    public List<IMarkingElement> GetMarkings()
    {
        // Only sketches that pass marking validation become marking elements, and the contours and
        // type it finds are discarded here.
        return this.steelBeam.Component.GetFeatures()
            .Select(feat => feat.GetAsSpecificFeature<Sketch>())
            .Where(sketch => sketch is not null && DStVAssistant.NumericalControl.Markings.MarkingSketch.Validate(sketch, out List<Zenledex.Core.Wrapper.Sketches.SketchContour> _, out MarkingType _))
            .Select(sketch => new DStVAssistant.NumericalControl.Markings.MarkingSketch(sketch))
            .ToList<IMarkingElement>();
    }

    public List<ThreadData> GetThreadData()
    {
        return CosmeticThreadData.GetAllCosmeticThreads(this.steelBeam.Component)
            .Select(cosmeticThreadData =>
            {
                try
                {
                    // If the selections cannot be accessed, the thread yields null instead of
                    // throwing, and the Where below removes it.
                    if (cosmeticThreadData.AccessSelections(ActiveDoc, this.steelBeam.Component))
                    {
                        // The arc radius is doubled into a diameter, so an edge with radius 4.5
                        // gives a diameter of 9.
                        var (pos, normal, radius) = cosmeticThreadData.Edge.GetCurve().GetCircleParams();
                        ThreadData threadData = new()
                        {
                            Center = pos,
                            Diameter = 2 * radius,
                            Normal = cosmeticThreadData.Edge.GetArcNormal()
                        };
                        // Access is released only after all edge data has been read, because the
                        // edge is read through the accessed selection.
                        cosmeticThreadData.ReleaseSelectionAccess();
                        return threadData;
                    }
                    else
                    {
                        return null;
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            })
            .Where((data) => data is not null)
            .ToList();
    }
}
