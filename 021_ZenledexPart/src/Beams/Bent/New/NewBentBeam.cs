/*
 * Manages a bent beam component in an assembly. A beam is either created from a construction path,
 * an identifier and offsets, or read back from an existing component's attribute feature. Creating
 * one sets the "Section" sketch dimensions and writes user properties. Update applies the flip and
 * length offsets to the path, places the component in a frame built at the path start, and redraws
 * the path into the component's "Curve" sketch in local coordinates. GetPathCurves rebuilds that
 * sketch as an ordered chain, and the length, offset path, intersection and local-frame queries
 * all build on it. Start and end cuts are placed by intersecting a plane with the path and writing
 * eight dimensions into a definition sketch while the cut feature is suppressed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Numerics;
using static Zenledex.Core.Solidworks;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Core.Wrapper.Sketches;
using Zenledex.Part.Beams.Allarel;
using Zenledex.Types.Beams;
using Feature = Zenledex.Core.Wrapper.Entities.Feature;

namespace Zenledex.Part.Beams.Bent.New
{
    /// <summary>
    /// A beam whose path, size identifier and offsets live in an attribute feature on its
    /// component, so the data can be read back when the component is imported again.
    /// </summary>
    public class NewBentBeam : BasePart, IHasBeamIdentifier
    {
        /// <summary>
        /// Path, Identifier and Offsets below all read through this attribute, so none of them is
        /// usable before a constructor has assigned it.
        /// </summary>
        internal NewBentBeamAttribute? Attribute { get; }
        public ConstructionPath? Path => Attribute.ConstructionPath;
        public BeamIdentifier Identifier => Attribute.Identifier;
        /// <summary>
        /// Only the import constructor sets this. It is true when the stored attribute carries no
        /// construction path, and Update then does nothing.
        /// </summary>
        public readonly bool ConstructionCurveMissing;
        /// <summary>
        /// Only computed when the import constructor is asked to report it. It is true when the
        /// identifier's base dimension list is empty.
        /// </summary>
        public readonly bool TemplateMissing;
        public BentBeamOffsets Offsets => Attribute.Offsets;

        /// <summary>
        /// Construct new bent beam
        /// </summary>
        public NewBentBeam(ConstructionPath path, 
                            BeamIdentifier identifier, 
                            string assemblyUID, 
                            BentBeamOffsets offsets) : 
                                base(identifier.GetNewBentProfileTemplatePath(), $"{identifier.GetSizeAsValidName()}_{Guid.NewGuid()}", assemblyUID)
        {
            // The base constructor has already created the component from the template for this
            // identifier, named by size plus a new GUID so each instance gets a distinct name. The
            // attribute must exist before SetDimensions and WriteUserProperties, because both read
            // Identifier through it.
            Attribute = new NewBentBeamAttribute(Component, path, identifier, offsets);
            // Throws if the Section sketch rejects the values, so a beam is never returned with a
            // template-sized profile.
            SetDimensions();
            WriteUserProperties();
        }

        /// <summary>
        /// Import existing bent beam from component
        /// </summary>
        public NewBentBeam(Component component, bool reportMissingTemplate = false) : base(component)
        {
            // Import only reads the stored attribute. Nothing is written to the sketches or to the
            // custom properties.
            Attribute = new NewBentBeamAttribute(component);
            ConstructionCurveMissing = Attribute.ConstructionPath == null;
            if (reportMissingTemplate)
            {
                TemplateMissing = Attribute.Identifier.BaseDimensions.Dimensions.Count == 0;
            }
        }

        /// <summary>
        /// A component counts as a bent beam purely when it has a feature with this exact name.
        /// </summary>
        public static bool CheckIsBentBeam(Component component)
        {
            return component.GetFeatureByName("NewBentBeamAttribute") != null;
        }

        public void Update()
        {
            // Without a stored path there is nothing to place or redraw.
            if(Attribute?.ConstructionPath is null)
            {
                return;
            }
            var activeDoc = ActiveDoc;
            var assemblyDoc = (AssemblyDoc) activeDoc;
            var beamParent = Component.GetParent();
            var beamComponent = Component;
            var beamAssembly = assemblyDoc;
            // The offsets must change the path before the frame is built, because the frame takes
            // the path's start point and start tangent. A flipped or trimmed path therefore moves
            // the component origin.
            ApplyOffsets();
            var coordinateSystem = CreateCoordianteSystem(Path);
            var newMatrix = CreateOffsetTransformation(coordinateSystem, Offsets, Identifier);
            var matrixWithoutTranslation = CreateOffsetTransformation(coordinateSystem, Offsets, Identifier, true);
            // The component is unfixed so its transform can be set, then fixed again so it stays
            // in place inside the assembly.
            beamAssembly.UnfixComponents(beamComponent);
            beamComponent.Transform = newMatrix;
            beamAssembly.FixComponents(beamComponent);
            if (beamParent != null)
            {
                activeDoc.ClearSelection();
                assemblyDoc.EditAssembly();
            }
            // The inverse maps the global path into component-local space. The redrawn "Curve"
            // sketch then starts at the local origin, shifted only by the in-plane parallel
            // offset, with its start tangent along local Z.
            newMatrix = newMatrix.Invert();
            var curve = Path;
            var curveFeature = Component.GetFeatureByName("Curve").GetAsSpecificFeature<Sketch>();
            curve.RecreateInSketch(curveFeature, newMatrix, true);
        }

        /// <summary>
        /// Only a size within the same series is applied. A different series leaves the beam
        /// unchanged with no error. The attribute is updated first because SetDimensions and Update
        /// both read the new identifier and offsets through it.
        /// </summary>
        public void Change(BentBeamOffsets newOffsets, BeamIdentifier newIdentifier)
        {
            if (newIdentifier.Series.Equals(Identifier.Series))
            {
                Attribute.ChangeDimensions(newOffsets, newIdentifier);
                SetDimensions();
                Update();
            }
        }

        /// <summary>
        /// Reversal runs first, so StartOffset acts on the end that is the start after the flip. A
        /// zero offset skips the length change.
        /// </summary>
        private void ApplyOffsets()
        {
            if (Offsets.FlipDirection)
            {
                Path.ReverseCurve();
            }
            if (Offsets.StartOffset != 0)
            {
                Path.ApplyLengthOffsets(Offsets.StartOffset, true);
            }
            if (Offsets.EndOffset != 0)
            {
                Path.ApplyLengthOffsets(Offsets.EndOffset, false);
            }
        }

        /// <summary>
        /// Builds the placement frame at the path start. X is the unit start tangent and Y is the
        /// settings' Y axis crossed with it, falling back to the settings' X when the two are
        /// parallel. The axes are passed in the order (y, z, x) so the frame's third axis runs
        /// along the tangent. Example, if the settings' Y is (0,1,0) and the tangent is (1,0,0):
        /// yAxis = (0,0,-1), zAxis = (0,1,0), and the tangent becomes the third axis.
        /// </summary>
        public static CoordinateSystem CreateCoordianteSystem(ConstructionPath path)
        {
            var (x, y, z) = PartSettings.Coordinates;
            var position = path.StartPoint;
            var xAxis = path.StartTangent.Normalize();
            var firstYDirection = y.Cross(xAxis);
            var yAxis = firstYDirection.Length() < 1E-6 ? x : firstYDirection.Normalize();
            var zAxis = xAxis.Cross(yAxis);
            return new CoordinateSystem(yAxis, zAxis, xAxis, position);
        }

        #region Sketch Dimensions
        /// <summary>
        /// Keys shared by the dictionary that GetSketchDimensionsForPlane returns, the
        /// CheckDimensions predicates and the cut definition sketches' dimension names.
        /// </summary>
        private class SketchDimensionNames
        {
            public const string StartDistance = "StartDistance";
            public const string StartAngle = "StartAngle";
            public const string StartHeightPos = "StartHeightPos";
            public const string StartHeightNeg = "StartHeightNeg";
            public const string EndDistance = "EndDistance";
            public const string EndAngle = "EndAngle";
            public const string EndHeightPos = "EndHeightPos";
            public const string EndHeightNeg = "EndHeightNeg";
        }
        #endregion

        /// <summary>
        /// Composes translation, then rotation about Z by RotationAngle, then the frame. XPos wins
        /// over XNeg and YPos over YNeg when both are set. XPos shifts by +half width, while YPos
        /// shifts by -half height. Example: width 100, height 60, flags XPos|YNeg gives a
        /// translation of (50, 30, 0). When noTranslation is set, only the rotation and the frame
        /// remain.
        /// </summary>
        public static Matrix CreateOffsetTransformation(CoordinateSystem coordinateSystem, 
                                                        BentBeamOffsets offsets, 
                                                        BeamIdentifier identifier,
                                                        bool noTranslation = false)
        {
            var rotation = Matrix.CreateRotationZ(offsets.RotationAngle);
            var xOffset = offsets.ParallelOffsets.HasFlag(ParallelOffsetFlags.XPos) ? identifier.Dimensions.WidthInX * 0.5 : 
                            offsets.ParallelOffsets.HasFlag(ParallelOffsetFlags.XNeg) ? identifier.Dimensions.WidthInX * -0.5 : 0;
            var yOffset = offsets.ParallelOffsets.HasFlag(ParallelOffsetFlags.YPos) ? identifier.Dimensions.HeightInY * -0.5 :
                            offsets.ParallelOffsets.HasFlag(ParallelOffsetFlags.YNeg) ? identifier.Dimensions.HeightInY * 0.5 : 0;
            var translation = noTranslation ? Matrix.Identity :  Matrix.CreateTranslation(new Point(xOffset, yOffset, 0));
            var newMatrix = translation.Multiply(rotation).Multiply(coordinateSystem.ToMatrix());
            return newMatrix;
        }

        private void SetDimensions()
        {
            var dimensions = Identifier.BaseDimensions.Dimensions;
            // Writes the identifier's base dimensions into the profile sketch "Section". A failed
            // write aborts with a logged exception.
            if (!SetSketchDimensions("Section", dimensions, true))
            {
                throw new LoggedException("Could not set dimension values");
            }
        }

        private void WriteUserProperties()
        {
            // The empty configuration name targets the document-level custom properties of the
            // component's model, so every configuration shares these values.
            CustomPropertyManager propertyManager = Component.GetModelDoc().GetCustomPropertyManager("");
            foreach (KeyValuePair<string, string> p in Identifier.BaseDimensions.UserProperties)
            {
                propertyManager.AddStringProperty(p.Key, p.Value);
            }
        }

        /// <summary>
        /// Reassembles the "Curve" sketch into one connected chain with a consistent direction.
        /// Starting at a sketch point with Z near 0, each step takes the first remaining segment
        /// with an end within 1e-6 of the current point. That segment is added forward or reversed,
        /// the walk moves to its far end, and the segment is removed. The curves stay in sketch
        /// coordinates. The method throws if the chain breaks, and First throws if no point lies at
        /// Z near 0.
        /// </summary>
        public List<Curve> GetPathCurves()
        {
            static bool ConnectedToPoint(SketchSegment segment, Point point)
            {
                var path = segment.GetCurve();
                var trimBounds = segment.GetBounds();
                var startPoint = path.EvaluatePosition(trimBounds.UMin);
                var endPoint = path.EvaluatePosition(trimBounds.UMax);
                return startPoint.DistanceTo(point) < 1E-6 || endPoint.DistanceTo(point) < 1E-6;
            }

            // The start is tested before the end, so a segment whose two ends both touch the
            // current point is taken forward.
            static void HandleSegment(SketchSegment segment, Point currentPoint, out Point nextPoint, List<Curve> path)
            {
                var curve = segment.GetCurve();
                var trimBounds = segment.GetBounds();
                var startPoint = curve.EvaluatePosition(trimBounds.UMin);
                var endPoint = curve.EvaluatePosition(trimBounds.UMax);
                // Trimming to the sketch bounds keeps only the drawn part of the underlying curve,
                // so later lengths and intersections ignore the rest.
                var trimedCurve = curve.TrimmCurve(startPoint, endPoint);
                if (startPoint.DistanceTo(currentPoint) < 1E-6)
                {
                    nextPoint = endPoint;
                    path.Add(trimedCurve);
                    return;
                }
                if (endPoint.DistanceTo(currentPoint) < 1E-6)
                {
                    nextPoint = startPoint;
                    path.Add(trimedCurve.ReverseCurve());
                    return;
                }
                throw new LoggedException("Curve does not intersect with current point");
            }

            var curveFeature = Component.GetFeatureByName("Curve").GetAsSpecificFeature<Sketch>();
            var segments = curveFeature.GetSketchSegments().ToList();
            var path = new List<Curve>();
            // Update places the path start at local Z = 0, because the start tangent becomes local
            // Z. This picks the first sketch point lying in that plane.
            var currentPoint = curveFeature.GetSketchPoints().First(point => Math.Abs(point.Position.Z) < 1E-6).Position;
            while (segments.Count > 0) 
            {
                SketchSegment? segment = segments.FirstOrDefault(seg => ConnectedToPoint(seg, currentPoint));
                if (segment is null) 
                {
                    throw new LoggedException("Could not find next segment on path");
                }
                HandleSegment(segment, currentPoint, out var nextPoint, path);
                currentPoint = nextPoint;
                // Removing the consumed segment ends the loop once every segment has been chained
                // and prevents a segment from being reused.
                segments.Remove(segment);
            }
            return path;
        }

        /// <summary>
        /// Returns the path traced by the parallel offset instead of the centreline. The offset
        /// point is carried in a frame that turns with each arc. A line keeps the current frame,
        /// and both its ends are shifted by the same rotated offset. An arc is rebuilt as a circle
        /// through its shifted start, mid and end points. Any other curve type throws.
        /// </summary>
        public List<Curve> GetOffsetAdjustedPathCurves(bool inverted = false)
        {
            // The center is where the perpendicular bisectors of the two chords meet, both taken
            // in the plane normal to the chord cross product. Point.Zero is returned when the
            // bisector lines report no intersection.
            static Point GetCenterOfCircleFrom3points(Point start, Point mid, Point end, out Vector normal)
            {
                var startToMid = mid.Subtract(start);
                var midToEnd = end.Subtract(mid);
                normal = startToMid.Cross(midToEnd).Normalize();
                var firstMidpoint = start.Add(startToMid.Scale(0.5));
                var secondMidpoint = mid.Add(midToEnd.Scale(0.5));
                var firstBisector = new Line(firstMidpoint, startToMid.Cross(normal).Normalize());
                var secondBisector = new Line(secondMidpoint, midToEnd.Cross(normal).Normalize());
                Point? center = firstBisector.Intersect(ref secondBisector);
                return center ?? Point.Zero;
            }

            var adjustedPath = new List<Curve>();
            // Using the identity frame leaves only the offset rotation and the parallel shift, so
            // transforming the origin yields the offset vector itself.
            var transformation = CreateOffsetTransformation(new CoordinateSystem(Vector.UnitX, Vector.UnitY, Vector.UnitZ, Point.Zero), Offsets, Identifier);
            if (inverted)
            {
                // Negating only the translation mirrors the parallel offset to the opposite side.
                // The rotation part is kept.
                transformation.Translation = transformation.Translation.Scale(-1);
            }
            var currentPoint = Point.Zero.Transform(transformation);
            var curves = GetPathCurves();
            var currentCoordinates = new CoordinateSystem(Vector.UnitX, Vector.UnitY, Vector.UnitZ, Point.Zero);
            foreach (var curve in curves) {
                var bounds = curve.GetBounds();
                var startPoint = curve.EvaluatePosition(bounds.UMin);
                var endPoint = curve.EvaluatePosition(bounds.UMax); 
                if (curve.GetCurveType() == CurveType.Line)
                {
                    // The offset is first turned by the current frame and then moved to the curve
                    // point. A line never changes the frame, so the offset is constant along it.
                    var transformationCurrentToStart = currentCoordinates.ToMatrix().Multiply(Matrix.CreateTranslation(startPoint));
                    var transformationCurrentToEnd = currentCoordinates.ToMatrix().Multiply(Matrix.CreateTranslation(endPoint));
                    adjustedPath.Add(Modeler.CreateTrimmedLine(currentPoint.Transform(transformationCurrentToStart), currentPoint.Transform(transformationCurrentToEnd)));
                }
                else if(curve.GetCurveType() == CurveType.Arc)
                {
                    // The parameter halfway between the bounds gives the third point needed to fit
                    // the offset circle.
                    var midParam = bounds.UMin + (bounds.UMax - bounds.UMin) / 2;
                    var midPoint = curve.Evaluate(midParam, out Vector tangentAtMid);
                    var circleParams = curve.GetCircleParams();
                    var transformationCurrentToStart = currentCoordinates.ToMatrix().Multiply(Matrix.CreateTranslation(startPoint));
                    // The frame is turned to the mid tangent for the mid point, then to the end
                    // tangent for the end point. The end frame is carried into the next curve.
                    currentCoordinates = ApplyTangentialDifference(currentCoordinates, tangentAtMid);
                    var transformationCurrentToMid = currentCoordinates.ToMatrix().Multiply(Matrix.CreateTranslation(midPoint));
                    currentCoordinates = ApplyTangentialDifference(currentCoordinates, curve.EvaluateTangent(curve.GetBounds().UMax));
                    var transformationCurrentToEnd = currentCoordinates.ToMatrix().Multiply(Matrix.CreateTranslation(endPoint));
                    var startPointTransformed = currentPoint.Transform(transformationCurrentToStart);
                    var midPointTransformed = currentPoint.Transform(transformationCurrentToMid);
                    var endPointTransformed = currentPoint.Transform(transformationCurrentToEnd);
                    var circleCenter = GetCenterOfCircleFrom3points(startPointTransformed, midPointTransformed, endPointTransformed, out var circleNormal);
                    // The radius is taken as the distance from the fitted center to the shifted
                    // start point.
                    adjustedPath.Add(Modeler.CreateTrimmedArc(circleCenter, circleNormal, circleCenter.Subtract(startPointTransformed).Length(), startPointTransformed, endPointTransformed));
                }
                else
                {
                    throw new Exception("Invalid curve type");
                }
            }
            return adjustedPath;
        }

        /// <summary>
        /// Collects every point where the path, moved from sketch into global coordinates, crosses
        /// the plane, with the path tangent at each. Results are in path order, so the first entry
        /// is nearest the start and the last nearest the end. The surface's reference direction is
        /// Y crossed with the normal, or X crossed with the normal when the normal is parallel to
        /// Y. Returns false for an empty list.
        /// </summary>
        public bool TryGetPathIntersections(Plane plane, out List<(Point point, Vector tangent)> intersections)
        {
            intersections = [];
            var trimedUpCurve = Component.GetFeatureByName("Curve").GetAsSpecificFeature<Sketch>();
            var globalTransform = trimedUpCurve.SketchToGlobalTransform;
            var pathCurves = GetPathCurves().Select(curve => curve.ApplyTransformImmutable(globalTransform)).ToList();
            var normal = Vector.UnitY.Cross(plane.Normal);
            if(normal.Length() < 1E-6)
            {
                normal = Vector.UnitX.Cross(plane.Normal);
            }
            normal = normal.Normalize();
            var surface = Modeler.CreatePlanarSurface(plane.Point, plane.Normal, normal);
            foreach(var curve in pathCurves)
            {
                var intersectionPoints = surface.IntersectCurve(curve);
                foreach(var intersectionPoint in intersectionPoints)
                {
                    var param = curve.ReverseEvaluate(intersectionPoint);
                    var tangent = curve.EvaluateTangent(param);
                    intersections.Add((intersectionPoint, tangent));
                }
            }
            return intersections.Any();
        }

        /// <summary>
        /// Returns false and changes nothing when the plane misses the path. Otherwise the cut is
        /// suppressed, its definition sketch gets dimensions for the plane through the first
        /// intersection, and the cut is unsuppressed.
        /// </summary>
        public bool TrySetStartCut(Plane plane, out Plane localCutPlane)
        {
            // Only the six distances and heights must be positive. The two angles are not checked.
            static bool CheckDimensions(Dictionary<string, double> dimensions)
            {
                return dimensions[SketchDimensionNames.StartDistance] > 1E-6 &&
                       dimensions[SketchDimensionNames.StartHeightPos] > 1E-6 &&
                       dimensions[SketchDimensionNames.StartHeightNeg] > 1E-6 &&
                       dimensions[SketchDimensionNames.EndDistance] > 1E-6 &&
                       dimensions[SketchDimensionNames.EndHeightPos] > 1E-6 &&
                       dimensions[SketchDimensionNames.EndHeightNeg] > 1E-6;
            }

            // Out parameters must be assigned on every return path, and no later line in this
            // method changes this value.
            localCutPlane = new Plane(Point.Zero, Vector.UnitZ);
            if (!TryGetPathIntersections(plane, out var intersections))
            {
                return false;
            }
            var startCutFeature = Component.GetFeatureByName("StartCut");
            startCutFeature.MakeSafeEntity();
            var definitionSketch = Component.GetFeatureByName("StartCutDefinition").GetAsSpecificFeature<Sketch>();
            startCutFeature.SetSuppression(true);
            // The sign puts the normal point on the side of the plane facing back along the path.
            // Example: tangent (1,0,0), normal (1,0,0): the sign is 1, dirDistance is -1, and
            // normalPoint is center - (0.01,0,0).
            var dirDistance = Math.Sign(intersections.First().tangent.Dot(plane.Normal)) * -1;
            var centerPoint = intersections.First().point;
            var normalPoint = centerPoint.Add(plane.Normal.Scale(0.01 * dirDistance));
            // Both points are moved into the definition sketch's space, because the dimensions are
            // measured there.
            centerPoint = centerPoint.Transform(definitionSketch.GlobalToSketchTransform);
            normalPoint = normalPoint.Transform(definitionSketch.GlobalToSketchTransform);
            var adjustedDimensions = GetSketchDimensionsForPlane(new Plane(centerPoint, normalPoint.Subtract(centerPoint).Normalize()));
            while (!CheckDimensions(adjustedDimensions))
            {
                var lineDir = normalPoint.Subtract(centerPoint).Normalize();
                // newDir is a cross product with lineDir, and so is its replacement, so it always
                // stays perpendicular to the plane normal. Each 0.001 step slides the anchor
                // within the same plane until all six values are positive. The final flip keeps
                // the slide on the +Z side.
                var newDir = 1 - Math.Abs(lineDir.Dot(Vector.UnitX)) < 1E-6 ? lineDir.Cross(Vector.UnitY).Normalize() : lineDir.Cross(Vector.UnitX).Normalize();
                if(newDir.X < 1E-6)
                {
                    newDir = newDir.Cross(lineDir);
                }
                if(newDir.Dot(Vector.UnitZ) < 0)
                {
                    newDir = newDir.Scale(-1);
                }
                centerPoint = centerPoint.Add(newDir.Scale(0.001));
                normalPoint = normalPoint.Add(newDir.Scale(0.001));
                adjustedDimensions = GetSketchDimensionsForPlane(new Plane(centerPoint, normalPoint.Subtract(centerPoint).Normalize()));
            }
            definitionSketch.SetDimensions(adjustedDimensions);
            startCutFeature.SetSuppression(false);
            return true;
        }

        /// <summary>
        /// Mirrors TrySetStartCut, but uses the last intersection and the positive sign, so the
        /// normal point faces forward along the path toward its end.
        /// </summary>
        public bool TrySetEndCut(Plane plane, out Plane localCutPlane)
        {
            static bool CheckDimensions(Dictionary<string, double> dimensions)
            {
                return dimensions[SketchDimensionNames.StartDistance] > 1E-6 &&
                       dimensions[SketchDimensionNames.StartHeightPos] > 1E-6 &&
                       dimensions[SketchDimensionNames.StartHeightNeg] > 1E-6 &&
                       dimensions[SketchDimensionNames.EndDistance] > 1E-6 &&
                       dimensions[SketchDimensionNames.EndHeightPos] > 1E-6 &&
                       dimensions[SketchDimensionNames.EndHeightNeg] > 1E-6;
            }

            localCutPlane = new Plane(Point.Zero, Vector.UnitZ);
            if (!TryGetPathIntersections(plane, out var intersections))
            {
                return false;
            }
            var endCutFeature = Component.GetFeatureByName("EndCut");
            endCutFeature.MakeSafeEntity();
            var definitionSketch = Component.GetFeatureByName("EndCutDefinition").GetAsSpecificFeature<Sketch>();
            endCutFeature.SetSuppression(true);
            var dirDistance = Math.Sign(intersections.Last().tangent.Dot(plane.Normal));
            var centerPoint = intersections.Last().point;
            var normalPoint = centerPoint.Add(plane.Normal.Scale(0.01 * dirDistance));
            centerPoint = centerPoint.Transform(definitionSketch.GlobalToSketchTransform);
            normalPoint = normalPoint.Transform(definitionSketch.GlobalToSketchTransform);
            var adjustedDimensions = GetSketchDimensionsForPlane(new Plane(centerPoint, normalPoint.Subtract(centerPoint).Normalize()));
            while (!CheckDimensions(adjustedDimensions))
            {
                var lineDir = normalPoint.Subtract(centerPoint).Normalize();
                var newDir = 1 - Math.Abs(lineDir.Dot(Vector.UnitX)) < 1E-6 ? lineDir.Cross(Vector.UnitY).Normalize() : lineDir.Cross(Vector.UnitX).Normalize();
                if (newDir.X < 1E-6)
                {
                    newDir = newDir.Cross(lineDir);
                }
                if (newDir.Dot(Vector.UnitZ) < 0)
                {
                    newDir = newDir.Scale(-1);
                }
                centerPoint = centerPoint.Add(newDir.Scale(0.001));
                normalPoint = normalPoint.Add(newDir.Scale(0.001));
                adjustedDimensions = GetSketchDimensionsForPlane(new Plane(centerPoint, normalPoint.Subtract(centerPoint).Normalize()));
            }
            definitionSketch.SetDimensions(adjustedDimensions);
            endCutFeature.SetSuppression(false);
            return true;
        }

        /// <summary>
        /// Suppressing the cut feature removes its effect. The definition sketch keeps its last
        /// dimensions.
        /// </summary>
        public void ResetStartCut()
        {
            var startCutFeature = Component.GetFeatureByName("StartCut");
            startCutFeature.SetSuppression(true);
        }

        public void ResetEndCut()
        {
            var endCutFeature = Component.GetFeatureByName("EndCut");
            endCutFeature.SetSuppression(true);
        }

        /// <summary>
        /// The plane passes through the start of the first line in the "StartPlaneNormal" or
        /// "EndPlaneNormal" sketch, with its normal pointing from that line's start to its end.
        /// First throws when that sketch has no line.
        /// </summary>
        public Plane GetCutPlane(bool beamStart)
        {
            var sketchName = beamStart ? "StartPlaneNormal": "EndPlaneNormal";
            var normalLine = Component.GetFeatureByName(sketchName).GetAsSpecificFeature<Sketch>().GetSketchSegments().Where(seg => seg.GetSegmentType() == SegmentType.Line).First().ToSketchLine();
            return new Plane(normalLine.GetStart(), normalLine.GetEnd().Subtract(normalLine.GetStart()).Normalize());
        }

        /// <summary>
        /// Does the same as ResetStartCut or ResetEndCut, with the feature chosen by the flag.
        /// </summary>
        public void ResetCutPlane(bool start)
        {
            string featureName = start ? "StartCut" : "EndCut";
            var startCutFeature = Component.GetFeatureByName(featureName);
            startCutFeature.SetSuppression(true);
        }

        /// <summary>
        /// Turns a plane into two points, its anchor and the anchor plus 0.01 along the unit
        /// normal, and then into the eight cut-sketch dimensions.
        /// </summary>
        private Dictionary<string, double> GetSketchDimensionsForPlane(Plane plane)
        {
            // Gives the distance of the point's XZ projection from the origin and its angle from
            // +Z, mapped into [0, 2π) by the sign of X. Each height is at least 0.01, with |Y|
            // added on the side the point lies on. Example (0.3, -0.05, 0.4): distance 0.5, angle
            // acos(0.8) ≈ 0.6435, heightPos 0.01, heightNeg 0.06.
            static (double distance, double angle, double heightPos, double heightNeg) DecomposePoint(Point point)
            {
                var pointToXzProjection = new Vector(point.X, 0, point.Z);
                var angle = Math.Acos(pointToXzProjection.Normalize().Dot(Vector.UnitZ));
                if(pointToXzProjection.X < 0)
                {
                    angle = 2 * Math.PI - angle;
                }
                var dist = pointToXzProjection.Length();
                var heightPos = point.Y > 0 ? point.Y + 0.01 : 0.01;
                var heightNeg = point.Y > 0 ? 0.01 : point.Y * -1 + 0.01;
                return (dist, angle, heightPos, heightNeg);
            }

            Point pointOnPlane = plane.Point;
            Vector normal = plane.Normal;
            normal = normal.Normalize();
            Point secondPointOnPlane = pointOnPlane.Add(normal.Scale(0.01));
            // Workaround to facilitate alinging sketch with part coordinatesystem, identical projection 
            double minX = Math.Max(pointOnPlane.X, secondPointOnPlane.X);
            // minX holds the larger X of the two points. When it is positive, both points slide
            // along an in-plane direction with negative X, by 1.1 times the amount needed to bring
            // that X to zero, so both end with X < 0. Example: minX 0.2, dir.X -0.5: the distance
            // is 0.44 and the new X is 0.2 - 0.22 = -0.02.
            if(minX > 0)
            {
                // The cross product with the normal keeps dir in the plane, so the shifted points
                // still describe the same plane. Z replaces Y when the normal is parallel to Y.
                var dir = 1 - Math.Abs(plane.Normal.Dot(Vector.UnitY)) < 1E-6 ? plane.Normal.Cross(Vector.UnitZ).Normalize() : plane.Normal.Cross(Vector.UnitY).Normalize();
                if(dir.X > 0)
                {
                    dir = dir.Scale(-1);
                }
                var distance = ((minX / Math.Abs(dir.X)) * 1.1);
                pointOnPlane = pointOnPlane.Add(dir.Scale(distance));
                secondPointOnPlane = secondPointOnPlane.Add(dir.Scale(distance));
            }
            // End workaround
            var (startDistance, startAngle, startHeightPos, startHeightNeg) = DecomposePoint(pointOnPlane);
            var (endDistance, endAngle, endHeightPos, endHeightNeg) = DecomposePoint(secondPointOnPlane);
            return new Dictionary<string, double> {
                { SketchDimensionNames.StartDistance, startDistance },
                { SketchDimensionNames.StartAngle, startAngle },
                { SketchDimensionNames.StartHeightPos, startHeightPos },
                { SketchDimensionNames.StartHeightNeg, startHeightNeg },
                { SketchDimensionNames.EndDistance, endDistance },
                { SketchDimensionNames.EndAngle, endAngle },
                { SketchDimensionNames.EndHeightPos, endHeightPos },
                { SketchDimensionNames.EndHeightNeg, endHeightNeg }
            };
        }

        /// <summary>
        /// Adds up the absolute lengths of the chained path curves, then subtracts the parts
        /// removed by each active cut. Example: a line of 1.0 and an arc of 0.5, with a start cut
        /// 0.1 along the line and no end cut, gives 1.5 - 0.1 = 1.4.
        /// </summary>
        public double GetLength()
        {
            var pathCurves = GetPathCurves();
            var totalLength = pathCurves.Select(curve => 
            {
                var bounds = curve.GetBounds();
                return curve.GetLength(bounds.UMin, bounds.UMax);
            })
            .Aggregate(0.0, (acc, next) => acc + Math.Abs(next));

            var totalCutStart = 0.0;
            var totalCutEnd = 0.0;
            if (Component.GetFeatureByName("StartCut").IsSuppressed() is false)
            {
                var startCutPosition = Component.GetFeatureByName("StartCutPosition").GetAsSpecificFeature<RefPoint>().GetPosition();
                var startCutDirection = Component.GetFeatureByName("StartCutDirection").GetAsSpecificFeature<RefPoint>().GetPosition();
                var startCutNormal = startCutDirection.Subtract(startCutPosition).Normalize();

                // The cut plane is rebuilt from the two reference points. Its reference direction
                // is the normal crossed with X, or with Y when the two are parallel.
                var cutPlane = Modeler.CreatePlanarSurface(startCutPosition, startCutNormal, startCutNormal.Cross(Vector.UnitX).Length() < 1E-6 ? startCutNormal.Cross(Vector.UnitY) : startCutNormal.Cross(Vector.UnitX));

                var copy = new List<Curve>(pathCurves);
                // Walks forward from the path start, adding whole curves until one meets the
                // plane. From that curve only the length up to the first intersection is added.
                while (copy.Count > 0)
                {
                    var curve = copy.First();
                    var bounds = curve.GetBounds();
                    var intersectionPoints = cutPlane.IntersectCurve(curve);
                    if(intersectionPoints.Any())
                    {
                        curve.GetClosestPointOnCurve(intersectionPoints[0], out var params1);
                        copy.Remove(curve);
                        totalCutStart += curve.GetLength(bounds.UMin, params1);
                        break;
                    }
                    copy.Remove(curve);
                    totalCutStart += curve.GetLength(bounds.UMin, bounds.UMax);
                }
            }

            if (Component.GetFeatureByName("EndCut").IsSuppressed() is false)
            {
                var startCutPosition = Component.GetFeatureByName("EndCutPosition").GetAsSpecificFeature<RefPoint>().GetPosition();
                var startCutDirection = Component.GetFeatureByName("EndCutDirection").GetAsSpecificFeature<RefPoint>().GetPosition();
                var startCutNormal = startCutDirection.Subtract(startCutPosition).Normalize();

                var cutPlane = Modeler.CreatePlanarSurface(startCutPosition, startCutNormal, startCutNormal.Cross(Vector.UnitX).Length() < 1E-6 ? startCutNormal.Cross(Vector.UnitY) : startCutNormal.Cross(Vector.UnitX));

                // Reversing each curve and the order of the list makes the same forward walk
                // measure from the path end back to the end cut.
                var copy = pathCurves.Select(curve => curve.ReverseCurve()).Reverse().ToList();
                while (copy.Count > 0)
                {
                    var curve = copy.First();
                    var bounds = curve.GetBounds();
                    var intersectionPoints = cutPlane.IntersectCurve(curve);
                    if (intersectionPoints.Any())
                    {
                        curve.GetClosestPointOnCurve(intersectionPoints[0], out var params1);
                        copy.Remove(curve);
                        totalCutEnd += curve.GetLength(bounds.UMin, params1);
                        break;
                    }
                    copy.Remove(curve);
                    totalCutEnd += curve.GetLength(bounds.UMin, bounds.UMax);
                }
            }
            return totalLength - totalCutStart - totalCutEnd;
        }

        /// <summary>
        /// Walks the path in sketch coordinates with no transform, so the plane must be given in
        /// the "Curve" sketch's space. The frame is turned by the end tangent of each curve that
        /// misses the plane. On a line it is returned unchanged, and on an arc it is turned to the
        /// tangent at the first intersection. Throws when no curve meets the plane.
        /// </summary>
        public CoordinateSystem GetCoordinatesInPlane(Plane plane)
        {
            var currentCoordinates = new CoordinateSystem(Vector.UnitX, Vector.UnitY, Vector.UnitZ, Point.Zero);
            var curves = GetPathCurves();
            var normal = Vector.UnitY.Cross(plane.Normal);
            if (normal.Length() < 1E-6)
            {
                normal = Vector.UnitX.Cross(plane.Normal);
            }
            normal = normal.Normalize();
            var surface = Modeler.CreatePlanarSurface(plane.Point, plane.Normal, normal);
            foreach (var curve in curves)
            {
                var intersections = surface.IntersectCurve(curve);
                if (intersections.Count > 0)
                {
                    if(curve.GetCurveType() == CurveType.Line)
                    {
                        return currentCoordinates;
                    }
                    var intersection = intersections.First();
                    var param = curve.ReverseEvaluate(intersection);
                    return ApplyTangentialDifference(currentCoordinates, curve.EvaluateTangent(param));
                }
                currentCoordinates = ApplyTangentialDifference(currentCoordinates, curve.EvaluateTangent(curve.GetBounds().UMax));
            }
            throw new ArgumentException("Plane does not intersect path");
        }

        /// <summary>
        /// Works like GetCoordinatesInPlane, but takes the first curve whose closest point lies
        /// within 1e-6 of the given point.
        /// </summary>
        public CoordinateSystem GetCoordinatesInPoint(Point point)
        {
            var currentCoordinates = new CoordinateSystem(Vector.UnitX, Vector.UnitY, Vector.UnitZ, Point.Zero);
            var curves = GetPathCurves();
            foreach (var curve in curves)
            {
                var closestPoint = curve.GetClosestPointOnCurve(point, out var paramAtPoint);
                if (closestPoint.DistanceTo(point) < 1E-6)
                {
                    if (curve.GetCurveType() == CurveType.Line)
                    {
                        return currentCoordinates;
                    }
                    return ApplyTangentialDifference(currentCoordinates, curve.EvaluateTangent(paramAtPoint));
                }
                currentCoordinates = ApplyTangentialDifference(currentCoordinates, curve.EvaluateTangent(curve.GetBounds().UMax));
            }
            throw new ArgumentException("Point is not on curve");
        }

        /// <summary>
        /// Expresses the tangent in the current frame, projects it onto that frame's XZ and YZ
        /// planes, and turns the frame about Y and X by each projection's signed angle from Z. This
        /// makes the rotation relative to the frame carried so far. Example with an identity frame
        /// and tangent (1,0,1): the XZ angle is acos(0.707) = π/4 with a positive sign, the YZ
        /// angle is 0, so the frame turns 45° about Y.
        /// </summary>
        private CoordinateSystem ApplyTangentialDifference(CoordinateSystem currentCoordinates, Vector endTangent)
        {
            var offsetPreservedPosition = new CoordinateSystem(Vector.UnitX, Vector.UnitY, Vector.UnitZ, Point.Zero);
            var endTangentNormalized = endTangent.Transform(currentCoordinates.ToMatrix().Invert());
            var normalTangentX = new Vector(endTangentNormalized.X, 0, endTangentNormalized.Z).Normalize();
            var normalTangentY = new Vector(0, endTangentNormalized.Y, endTangentNormalized.Z).Normalize();
            var angleBetweenTangentAndUnitZX = Math.Acos(Vector.UnitZ.Dot(normalTangentX)) * Math.Sign(normalTangentX.X);
            var angleBetweenTangentAndUnitZY = Math.Acos(Vector.UnitZ.Dot(normalTangentY)) * Math.Sign(-normalTangentY.Y);
            var adjustmentMatrix = Matrix.CreateRotationY(angleBetweenTangentAndUnitZX);
            adjustmentMatrix = adjustmentMatrix.Multiply(Matrix.CreateRotationX(angleBetweenTangentAndUnitZY));
            var nextMatrix = adjustmentMatrix.Multiply(currentCoordinates.ToMatrix());
            return offsetPreservedPosition.Transform(nextMatrix);
        }
    }
}
