/*
 * Presents a bent beam part as a segmented NC beam for DStV output. It maps the beam's profile
 * type and dimensions to NC type codes and dimension values. It also splits the beam's path into
 * straight segments, each with its own local coordinate system, and caches that list after the
 * first read. The body, custom properties, signature sketches and marking sketches are all read
 * from the beam's component.
 */
using DStVAssistant.NumericalControl.Markings;
using DStVAssistant.NumericalControl.Signatures;
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Common.Steel;
using Zenledex.Core.CompatibilityLayer.Geometry;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Core.Wrapper.Sketches;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using Zenledex.NumericalControl.DSTV.Document;
using Zenledex.Part;
using Zenledex.Part.Beams.Bent;
using Zenledex.Part.Beams.Bent.New;
using Zenledex.Part.Beams.Specific;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DStVAssistant.NumericalControl.NcBeams {
    public class BentNcBeam : ISegmentedNcBeam {
        private readonly NewBentBeam bentBeam;
        /// <summary>
        /// Chooses the source of BeamBody: false reads the component's own body, true takes the
        /// first body returned in part context.
        /// </summary>
        private readonly bool usePartLevelBody;

        /// <summary>
        /// Starts as an empty PartData and can be replaced internally; GetPartData hands back
        /// whatever instance is set here.
        /// </summary>
        internal PartData NcPartData { get; set; } = new PartData();

        public BentNcBeam(NewBentBeam bentBeam, bool usePartLevelBody) {
            this.bentBeam = bentBeam;
            this.usePartLevelBody = usePartLevelBody;
        }

        /// <summary>
        /// Axes depend on the NC type. L and RU share the same three axes except that RU negates
        /// the third. B and U negate Z and swap the X and Y positions. Every other type uses Z, Y
        /// and negated X.
        /// </summary>
        public CoordinateSystem NcCoordinates => TypeAbbreviation switch {
            NcBeamType.L => new CoordinateSystem(Vector.UnitZ, Vector.UnitX, Vector.UnitY, Point.Zero),
            NcBeamType.RU => new CoordinateSystem(Vector.UnitZ, Vector.UnitX, Vector.UnitY.Scale(-1), Point.Zero),
            NcBeamType.B or NcBeamType.U => new CoordinateSystem(Vector.UnitZ.Scale(-1), Vector.UnitY, Vector.UnitX, Point.Zero),
            _ => new CoordinateSystem(Vector.UnitZ, Vector.UnitY, Vector.UnitX.Scale(-1), Point.Zero)
        };

        private List<SegmentDefinition> beamSegments {
            get;
            set;
        }

        /// <summary>
        /// Built on the first read and then reused, so later changes to the beam's path are not
        /// picked up.
        /// </summary>
        public List<SegmentDefinition> BeamSegments {
            get {
                if (beamSegments == null) {
                    beamSegments = GetBeamSegments();
                }

                return beamSegments;
            }
        }

        /// <summary>
        /// Walks the path curves in order and turns each run of collinear lines into one segment,
        /// with its length and its distance from the path start. Arcs only add to that distance.
        /// All segment orientations are then corrected by the beam's parallel offset.
        /// </summary>
        private List<SegmentDefinition> GetBeamSegments() {
            List<SegmentDefinition> localCoordinates = new List<SegmentDefinition>();
            var curves = bentBeam.GetPathCurves();

            // For U and B the path is walked from the far end: each curve is reversed and the list
            // order is flipped, so offsets count from the opposite end.
            if (TypeAbbreviation == NcBeamType.U || TypeAbbreviation == NcBeamType.B) {
                curves = curves.Select(curve => curve.ReverseCurve()).ToList();
                curves.Reverse();
            }

            // Accumulates the length of every curve, arcs included, so each segment's offset is
            // its true distance along the path.
            Double lengthOffset = 0.0;
            Curve previousCurve = null;
            SegmentDefinition lastSegment = null;
            for (int index = 0; index < curves.Count; index++) {
                Curve curve = curves[index];
                Curve.CurveBounds curveBounds = curve.GetBounds();
                Double lengthOfCurve = curve.GetLength(curveBounds.UMin, curveBounds.UMax);

                if (curve.IsLine) {
                    bool isFirstSegment = index == 0;
                    bool isLastSegment = index == curves.Count - 1;

                    // Merging only happens when the previous curve was a line, and in that case
                    // lastSegment still holds that line's segment.
                    if (previousCurve != null && previousCurve.IsLine) {
                        var dotProduct = Math.Abs(previousCurve.GetLineParams().direction.Normalize().Dot(curve.GetLineParams().direction.Normalize()));

                        // Uses the absolute dot product, so opposite directions also merge:
                        // (1,0,0) and (-1,0,0) give 1.0, a difference of 0, and are merged.
                        if (1.0 - dotProduct < 0.000001) {
                            lastSegment.Length += lengthOfCurve;
                            // OR keeps the flag set if any merged line ends the path, so a
                            // trailing collinear line still marks the segment as last.
                            lastSegment.IsLast |= isLastSegment;
                            // Added here because continue skips the accumulation at the end of the
                            // loop.
                            lengthOffset += lengthOfCurve;
                            previousCurve = curve;
                            continue;
                        }
                    }

                    Point edgeStartPoint = curve.EvaluatePosition(curveBounds.UMin);
                    CoordinateSystem tempCoordinateSystem = bentBeam.GetCoordinatesInPoint(edgeStartPoint);
                    // Keeps the beam's axes at that point but moves the origin to the line's start
                    // point.
                    tempCoordinateSystem = new CoordinateSystem(tempCoordinateSystem.XAxis, tempCoordinateSystem.YAxis, tempCoordinateSystem.ZAxis, edgeStartPoint);

                    lastSegment = new SegmentDefinition(tempCoordinateSystem, lengthOfCurve, lengthOffset, isFirstSegment, isLastSegment);
                    localCoordinates.Add(lastSegment);
                } else {
                    // An arc ends the current run, so the next line always starts a new segment
                    // even if it is parallel to the line before the arc.
                    lastSegment = null;
                }

                lengthOffset += lengthOfCurve;
                previousCurve = curve;
            }

            var correctionSystem = new CoordinateSystem(Vector.UnitX, Vector.UnitY, Vector.UnitZ, Point.Zero);
            // Only the parallel offsets are kept; the other offset values are zeroed. The
            // transformation is therefore built from the parallel shift alone.
            var parallelOffset = NewBentBeam.CreateOffsetTransformation(correctionSystem, new BentBeamOffsets(bentBeam.Offsets.ParallelOffsets, 0.0, 0.0, 0.0, false), bentBeam.Identifier, false);

            correctionSystem = correctionSystem.Transform(parallelOffset);
            foreach (var segment in localCoordinates) {
                // The same correction is applied to every segment after all segments exist, so
                // segments created by merging are corrected once.
                segment.Orientation = correctionSystem.Transform(segment.Orientation.ToMatrix());
            }

            return localCoordinates;
        }


        public IBody BeamBody {
            get {
                if (!usePartLevelBody) {
                    return new CommonBody(bentBeam.Component.GetBody());
                }

                return new CommonBody(bentBeam.Component.GetBodiesInPartContext()[0]);
            }
        }

        public String ProfileSize => bentBeam.Identifier.Size;


        /// <summary>
        /// Profile types without an entry, as well as Unknown, fall back to Custom.
        /// </summary>
        public NcBeamType TypeAbbreviation => bentBeam.Identifier.Type switch {
            BeamType.CIeeig => NcBeamType.U,
            BeamType.ZetStahl => NcBeamType.ZetStahl,
            BeamType.TraeStahl => NcBeamType.TraeStahl,
            BeamType.Rechteck => NcBeamType.B,
            BeamType.Unknown => NcBeamType.Custom,
            BeamType.Rund => NcBeamType.RU,
            BeamType.ReRo => NcBeamType.M,
            BeamType.Rohr => NcBeamType.RO,
            BeamType.Winkel => NcBeamType.L,
            _ => NcBeamType.Custom
        };

        /// <summary>
        /// Angles (Winkel) take width from X and height from Y; every other profile swaps them,
        /// using Y for width and X for height.
        /// </summary>
        public Double Width => bentBeam.Identifier.Type == BeamType.Winkel ? bentBeam.Identifier.Dimensions.WidthInX : bentBeam.Identifier.Dimensions.HeightInY;

        public Double Height => bentBeam.Identifier.Type == BeamType.Winkel ? bentBeam.Identifier.Dimensions.HeightInY : bentBeam.Identifier.Dimensions.WidthInX;

        public Double Length => bentBeam.GetLength();

        /// <summary>
        /// Tee profiles report their web thickness here, and WebThickness reports their flange
        /// thickness. Unmatched dimension types give 0.
        /// </summary>
        public Double FlangeThickness {
            get {
                switch (bentBeam.Identifier.Dimensions) {
                    case DimensionsI dimensionsI: return dimensionsI.FlangeThickness;
                    case DimensionsL dimensionsL: return dimensionsL.FlangeThickness;
                    case DimensionsRERO dimensionsReRo: return dimensionsReRo.Thickness;
                    case DimensionsT dimensionsT: return dimensionsT.WebThickness;
                    case DimensionsU dimensionsU: return dimensionsU.FlangeThickness;
                    default: return 0.0;
                }
            }
        }

        public Double WebThickness {
            get {
                switch (bentBeam.Identifier.Dimensions) {
                    // Flat bars have no web, so their Y height is reported as the web thickness.
                    case DimensionsFL dimensionsFL: return dimensionsFL.HeightInY;
                    case DimensionsI dimensionsI: return dimensionsI.WebThickness;
                    case DimensionsL dimensionsL: return dimensionsL.WebThickness;
                    case DimensionsRERO dimensionsReRo: return dimensionsReRo.Thickness;
                    case DimensionsT dimensionsT: return dimensionsT.FlangeThickness;
                    case DimensionsU dimensionsU: return dimensionsU.WebThickness;
                    default: return 0.0;
                }
            }
        }

        public Double Radius {
            get {
                switch (bentBeam.Identifier.Dimensions) {
                    case DimensionsI dimensionsI: return dimensionsI.TryGetInnerRadius(out Double innerRadius) ? innerRadius : 0.0;
                    case DimensionsL dimensionsL: return dimensionsL.InnerRadius;
                    case DimensionsRERO dimensionsReRo: return dimensionsReRo.RoundingRadius;
                    case DimensionsRUND dimensionsRund: return dimensionsRund.Diameter / 2.0;
                    case DimensionsRURO dimensionsRuro: return dimensionsRuro.Diameter / 2.0;
                    case DimensionsT dimensionsInnerRadius: return dimensionsInnerRadius.InnerRadius;
                    case DimensionsU dimensionsInnerRadius: return dimensionsInnerRadius.InnerRadius;
                    default: return 0.0;
                }
            }
        }

        /// <summary>
        /// Bent beams report no miter at either end.
        /// </summary>
        public (Double startMiterWeb, Double startMiterFlange) StartMiterAngles => (0, 0);
        public (Double endMiterWeb, Double endMiterFlange) EndMiterAngles => (0, 0);

        public Double WeightPerMeter => bentBeam.Identifier.Dimensions.Mass;

        public Double CoatingArea => bentBeam.Identifier.Dimensions.CoatingArea;

        /// <summary>
        /// Always four empty entries.
        /// </summary>
        public String[] PartInfo => new String[] { "", "", "", "" };

        public PartData GetPartData() {
            return NcPartData;
        }

        public String GetCustomProperty(String key) {
            // Reads the value from the custom properties of the component's model document.
            return bentBeam.Component.GetModelDoc().GetCustomPropertyManager().GetStringPropertyOrEmpty(key);
        }

        public List<ISignatureElement> GetSignatures() {
            // Keeps only the component's sketch features that pass SignatureSketch.Validate and
            // wraps each one; features that are not sketches are skipped.
            return bentBeam.Component.GetFeatures().Select(feat => feat.GetAsSpecificFeature<Sketch>()).Where(sketch => sketch != null && SignatureSketch.Validate(sketch, out _, out _)).Select(sketch => (ISignatureElement)new SignatureSketch(sketch)).ToList();
        }

        public List<IMarkingElement> GetMarkings() {
            // Same filter as GetSignatures, but validated and wrapped as marking sketches.
            return bentBeam.Component.GetFeatures().Select(feat => feat.GetAsSpecificFeature<Sketch>()).Where(sketch => sketch != null && MarkingSketch.Validate(sketch, out _, out _)).Select(sketch => (IMarkingElement)new MarkingSketch(sketch)).ToList();
        }
    }
}
