/*
 * Builds a chain of sketch lines and arcs into one continuous path in global coordinates, keeping
 * its end points, end tangents and an ordered list of trimmed curves in step with each other. The
 * first segment becomes the pivot and fixes the running direction. Each later segment is accepted
 * only if one of its ends touches the current start or end with a parallel tangent; it is then
 * reversed as needed and put at the front or back of Curves. The finished curve list can be
 * lengthened or shortened at either end, reversed, sampled into coordinate frames, written back
 * into a sketch, and saved to or restored from XML as persistent references to the segments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zenledex.Core;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Sketches;
using Vector = Zenledex.Core.Numerics.Vector;

namespace Zenledex.Part.Beams.Bent.New {
    /// <summary>
    /// > construct path with builder pattern
    /// </summary>
    public class ConstructionPath {

        /* IMPORTANT FIELD, prevents applying TryAdd on first addition */
        SketchSegment pivotalSegment { get; set; }
        /// <summary>
        /// StartPoint and EndPoint are global; StartTangent and EndTangent both point along the
        /// path's running direction, into it at the start and out of it at the end.
        /// </summary>
        public Point StartPoint { get; private set; }
        public Point EndPoint { get; private set; }
        public Vector StartTangent { get; private set; }
        public Vector EndTangent { get; private set; }
        /// <summary>
        /// Holds every segment accepted after the pivot, in the order it was accepted rather than
        /// in path order; the pivot is kept apart, which is why GetLength and ToXElement handle it
        /// on its own.
        /// </summary>
        internal List<SketchSegment> SketchSegments { get; private set; }
        /// <summary>
        /// Trimmed global curves in path order, each oriented from start to end; ReverseCurve and
        /// the length offsets change this list but leave SketchSegments alone.
        /// </summary>
        public LinkedList<Curve> Curves { get; private set; }
        /// <summary>
        /// Leaves points and tangents at their defaults; Copy sets every property through its
        /// object initializer.
        /// </summary>
        private ConstructionPath() {
            SketchSegments = new List<SketchSegment>();
            Curves = new LinkedList<Curve>();
        }

        /// <summary>
        /// start for construction, use TryAddSketchSegment to subsequently construct path
        /// reason for pivotalSegment is: 
        /// all points, tangents and curves of path may be bent  in any direction which has to be normalized
        /// </summary>
        /// <param name="pivotalSegment">must be line or arc</param>
        public ConstructionPath(SketchSegment pivotalSegment) {
            // The lists must exist before TryAddSketchSegment runs, because with no pivot yet that
            // call makes this segment the pivot and appends its curve; null or a segment that is
            // not a line or arc throws from inside the call.
            SketchSegments = new List<SketchSegment>();
            Curves = new LinkedList<Curve>();
            if (!TryAddSketchSegment(pivotalSegment)) { throw new ArgumentException("Invalid segment", nameof(pivotalSegment)); }
        }

        /// <summary>
        /// uses Linq Aggregate with incomprehensible predicates
        /// </summary>
        public ConstructionPath(List<SketchSegment> sketchSegments) {
            // All checks run before any state is set, so a bad list leaves no half-built path; the
            // Aggregate with && is true only if every segment is a line or an arc.
            if (sketchSegments == null) { throw new ArgumentNullException(nameof(sketchSegments)); }
            if (sketchSegments.Count == 0) { throw new ArgumentException($"Empty list", nameof(sketchSegments)); }
            if (!(sketchSegments.Aggregate(true, (acc, next) => acc && SegmentTypePredicate(next)))) {
                throw new ArgumentException($"Invalid segment type: Path my only contain arcs and lines", nameof(sketchSegments));
            }
            SketchSegments = new List<SketchSegment>();
            Curves = new LinkedList<Curve>();

            // Greedy assembly that empties the caller's list: each pass tries TryAddSketchSegment
            // on the remaining segments in order until one attaches, and calls returning false
            // change nothing. The first pass always takes the first segment as pivot. Example:
            // lines A (0,0)-(1,0), C (5,0)-(6,0), B (1,0)-(2,0) take A, then skip C and take B,
            // then fail on C and throw.
            while (sketchSegments.Count > 0) {
                var nextSegment = sketchSegments.FirstOrDefault(seg => TryAddSketchSegment(seg));
                if (nextSegment == null) { throw new ArgumentException("Segments don't form a path", nameof(sketchSegments)); }
                sketchSegments.Remove(nextSegment);
            }
        }

        /// <summary>
        /// The copy gets its own SketchSegments and Curves lists, so adding to or offsetting it
        /// leaves this path's lists unchanged; the segments and curves inside are the same objects.
        /// </summary>
        public ConstructionPath Copy() {
            return new ConstructionPath {
                pivotalSegment = pivotalSegment,
                SketchSegments = new List<SketchSegment>(SketchSegments),
                Curves = new LinkedList<Curve>(Curves),
                StartPoint = StartPoint,
                EndPoint = EndPoint,
                StartTangent = StartTangent,
                EndTangent = EndTangent
            };
        }


        /// <summary>
        /// Sums the pivot's length, or 0 without a pivot, and each added segment's length; curves
        /// added or trimmed by ApplyLengthOffsets do not change this value.
        /// </summary>
        public double GetLength() {
            return SketchSegments.Aggregate(pivotalSegment?.GetLength() ?? 0d, (acc, next) => acc + next.GetLength());
        }

        /// <summary>
        /// True only when no segment has been accepted yet.
        /// </summary>
        public bool IsEmpty() {
            return (pivotalSegment == null && !SketchSegments.Any());
        }


        /// <summary>
        /// Attaches one line or arc to either end. Without a pivot the segment becomes the pivot
        /// and sets both ends. Otherwise four cases are tried in fixed order (segment start at path
        /// start, segment end at path start, segment start at path end, segment end at path end),
        /// and the first match wins. A segment touching both ends, as when closing a loop,
        /// therefore goes to the start. Returns false with no change when none match.
        /// </summary>
        public bool TryAddSketchSegment(SketchSegment sketchSegment) {

            // Matches when position is within 1e-06 of StartPoint and the unit tangents are
            // parallel or antiparallel, with the absolute dot product within 1e-06 of 1; a 90
            // degree corner gives 0 and is refused.
            bool StartPredicate(Point position, Vector tangent) {
                if (position.DistanceTo(StartPoint) < 1e-06) {
                    var dotProduct = Math.Abs(tangent.Normalize().Dot(StartTangent.Normalize()));
                    return 1 - dotProduct < 1e-06;
                }
                return false;
            }

            // Same test against EndPoint and EndTangent.
            bool EndPredicate(Point position, Vector tangent) {
                if (position.DistanceTo(EndPoint) < 1e-06) {
                    var dotProduct = Math.Abs(tangent.Normalize().Dot(EndTangent.Normalize()));
                    return 1 - dotProduct < 1e-06;
                }
                return false;
            }

            if (sketchSegment == null) { throw new ArgumentNullException(nameof(sketchSegment)); }
            if (!SegmentTypePredicate(sketchSegment)) { throw new ArgumentException($"Invalid segment type: Path my only contain arcs and lines", nameof(sketchSegment)); }

            // The bounds give the segment's parameter range in its sketch; the transform maps
            // sketch coordinates to global ones for points, tangents and curves.
            var bounds = sketchSegment.GetBounds();
            var transform = sketchSegment.GetSketch().SketchToGlobalTransform;

            /* special case for AddFirst */


            if (pivotalSegment == null) {
                // With nothing to match against, the pivot fixes the direction: the start is its
                // UMin end and the end is its UMax end.
                pivotalSegment = sketchSegment;

                Point start = sketchSegment.EvaluatePosition(bounds.UMin);
                Point end = sketchSegment.EvaluatePosition(bounds.UMax);

                StartPoint = start.Transform(transform);
                EndPoint = end.Transform(transform);

                StartTangent = sketchSegment.EvaluateTangent(bounds.UMin).Transform(transform);
                EndTangent = sketchSegment.EvaluateTangent(bounds.UMax).Transform(transform);

                // The curve is trimmed with the untransformed sketch points before it is moved to
                // global coordinates, because the segment's curve lives in sketch space.
                Curves.AddLast(sketchSegment.GetCurve().TrimmCurve(start, end).ApplyTransformImmutable(transform));
                return true;
            }


            // Positions stay in sketch space until the trimmed curve is built; only then are they
            // transformed, so the predicates below compare global points.
            Point currStart = sketchSegment.EvaluatePosition(bounds.UMin);
            Point currEnd = sketchSegment.EvaluatePosition(bounds.UMax);
            Vector currTangentStart = sketchSegment.EvaluateTangent(bounds.UMin).Transform(transform);
            Vector currTangentEnd = sketchSegment.EvaluateTangent(bounds.UMax).Transform(transform);
            Curve resultCurve = sketchSegment.GetCurve().TrimmCurve(currStart, currEnd).ApplyTransformImmutable(transform);
            currStart = currStart.Transform(transform);
            currEnd = currEnd.Transform(transform);

            // Segment start meets path start, so the segment runs away from the path. Its curve is
            // reversed and put first, its far end becomes StartPoint, and its end tangent is
            // negated so it points along the path.
            if (StartPredicate(currStart, currTangentStart)) {
                SketchSegments.Add(sketchSegment);
                StartPoint = currEnd;
                StartTangent = currTangentEnd.Scale(-1);
                Curves.AddFirst(resultCurve.ReverseCurve());
                return true;
            }

            // Segment end meets path start: the segment already runs into the path, so it is put
            // first unchanged.
            if (StartPredicate(currEnd, currTangentEnd)) {
                SketchSegments.Add(sketchSegment);
                StartPoint = currStart;
                StartTangent = currTangentStart;
                Curves.AddFirst(resultCurve);
                return true;
            }

            // Segment start meets path end: it is appended as it is, and its far end and end
            // tangent become the path's end.
            if (EndPredicate(currStart, currTangentStart)) {
                SketchSegments.Add(sketchSegment);
                EndPoint = currEnd;
                EndTangent = currTangentEnd;
                Curves.AddLast(resultCurve);
                return true;
            }

            // Segment end meets path end: it is reversed and appended, and EndTangent is the
            // negated start tangent because the reversed curve leaves through the segment's start.
            if (EndPredicate(currEnd, currTangentEnd)) {
                SketchSegments.Add(sketchSegment);
                EndPoint = currStart;
                EndTangent = currTangentStart.Scale(-1);
                Curves.AddLast(resultCurve.ReverseCurve());
                return true;
            }


            return false;
        }

        /// <summary>
        /// Accepts only LINE and ARC segments; ShortenCurve and GetPreviewData throw on any other
        /// curve type.
        /// </summary>
        private bool SegmentTypePredicate(SketchSegment sketchSegment) {

            var segmentType = sketchSegment.GetSegmentType();

            if (segmentType == SegmentType.LINE || segmentType == SegmentType.ARC) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// </summary>
        /// <param name="value">if positive, then length will be extended in respetive tangent direction,
        /// if negative value will be lerped</param>
        public void ApplyLengthOffsets(double value, bool start) {
            // Zero and positive values go to LengthenCurve, negative ones to ShortenCurve; start
            // picks the StartPoint end, otherwise the EndPoint end.
            if (value >= 0) {
                LengthenCurve(value, start);
            } else {
                ShortenCurve(value, start);
            }
        }

        /// <summary>
        /// Makes curve longer by preliminarily attaching a line at either end or the curve. So even arc curves are changed into
        /// possibly bended paths. (Meaning paths, that have tangent offsets)
        /// </summary>
        /// <param name="value">MUST be positive, otherwise ex will be thrown</param>
        private void LengthenCurve(double value, bool start) {
            // Adds a straight line of length value that continues the path along its unit end
            // tangent, so tangents stay the same and only the end point moves. Example: StartPoint
            // (0,0,0), StartTangent (0,0,2) and value 3 give a new start at (0,0,-3), with a line
            // to (0,0,0) put first. SketchSegments is not changed.
            if (value < 0) { throw new ArgumentException("Value must be positive", nameof(value)); }
            Point previousPoint, currentPoint, endPoint;
            Vector tangent;
            Curve resultCurve;

            if (start) {
                currentPoint = StartPoint;
                tangent = StartTangent;
                tangent = tangent.Normalize();
                previousPoint = currentPoint.Add(tangent.Scale(-1 * value));
                resultCurve = Modeler.CreateTrimmedLine(previousPoint, StartPoint);
                StartPoint = previousPoint;
                Curves.AddFirst(resultCurve);
            } else {
                currentPoint = EndPoint;
                tangent = EndTangent;
                tangent = tangent.Normalize();
                endPoint = currentPoint.Add(tangent.Scale(value));
                resultCurve = Modeler.CreateTrimmedLine(EndPoint, endPoint);
                EndPoint = endPoint;
                Curves.AddLast(resultCurve);
            }
        }


        /// <summary>
        /// Takes a negative value and removes that much length from the chosen end, curve by curve.
        /// </summary>
        private void ShortenCurve(double value, bool start) {

            if (value > 0) { throw new ArgumentException("Value must be negative", nameof(value)); }
            double valueToBeShortened = value * -1;

            // Whole curves no longer than what remains are dropped and their length subtracted;
            // the first longer curve is trimmed and the loop ends. Example at the start: curves of
            // length 2 and 5 with value -3 drop the first curve, leaving 1, and cut the second 1
            // unit in. If length remains after every curve is gone, First or Last throws
            // InvalidOperationException.
            while (valueToBeShortened > 1e-06) {

                Curve baseCurve = start ? Curves.First() : Curves.Last();
                var baseCurveBounds = baseCurve.GetBounds();
                var baseCurveLength = baseCurve.GetLength(baseCurveBounds.UMin, baseCurveBounds.UMax);

                if (baseCurve.GetLength(baseCurveBounds.UMin, baseCurveBounds.UMax) <= valueToBeShortened) {
                    if (start) {
                        // After dropping the first curve, its UMax end and the tangent there
                        // become the path's start.
                        StartPoint = baseCurve.EvaluatePosition(baseCurveBounds.UMax);
                        StartTangent = baseCurve.EvaluateTangent(baseCurveBounds.UMax);
                        Curves.RemoveFirst();
                    } else {
                        EndPoint = baseCurve.EvaluatePosition(baseCurveBounds.UMin);
                        EndTangent = baseCurve.EvaluateTangent(baseCurveBounds.UMin);
                        Curves.RemoveLast();
                    }
                    valueToBeShortened -= baseCurveLength;
                    continue;
                }

                // On the end side the curve is reversed, so in both cases measuring starts at UMin
                // of twistedCurve, the end being cut away.
                Curve twistedCurve = start ? baseCurve : baseCurve.ReverseCurve();
                baseCurveBounds = twistedCurve.GetBounds();
                var startPoint = twistedCurve.EvaluatePosition(baseCurveBounds.UMin);
                var endPoint = twistedCurve.EvaluatePosition(baseCurveBounds.UMax);
                Point newPoint;
                Vector newTangent;
                switch (baseCurve.GetCurveType()) {
                    case CurveType.LINE:
                        // A line is cut by stepping the remaining length along its unit direction
                        // from startPoint. Its tangent does not change: on the end side it is
                        // negated here and negated back below.
                        var tangentOrient = endPoint.Subtract(startPoint);
                        tangentOrient = tangentOrient.Normalize();
                        newPoint = startPoint.Add(tangentOrient.Scale(valueToBeShortened));
                        newTangent = start ? StartTangent : EndTangent.Scale(-1);
                        break;
                    case CurveType.ARC:
                        (_, _, double radius) = twistedCurve.GetCircleParams();
                        // The arc parameter is taken as an angle, so arc length s maps to s
                        // divided by radius: radius 2 with 1 unit left gives a parameter 0.5 past
                        // UMin.
                        var parameter = (valueToBeShortened / radius) + baseCurveBounds.UMin;
                        newPoint = twistedCurve.EvaluatePosition(parameter);
                        newTangent = twistedCurve.EvaluateTangent(parameter);
                        break;
                    default:
                        throw new Exception($"Unexpected curve type: {baseCurve.GetCurveType()}");
                }
                // The new piece is trimmed from the base curve between the new point and the
                // untouched far end; on the end side endPoint is twistedCurve's UMax, which is the
                // curve's original start.
                if (start) {
                    StartPoint = newPoint;
                    StartTangent = newTangent;
                    Curves.RemoveFirst();
                    Curves.AddFirst(baseCurve.GetBaseCurve().TrimmCurve(StartPoint, endPoint));
                } else {
                    EndPoint = newPoint;
                    // Negated because twistedCurve runs backward along the path.
                    EndTangent = newTangent.Scale(-1);
                    Curves.RemoveLast();
                    Curves.AddLast(baseCurve.GetBaseCurve().TrimmCurve(endPoint, newPoint));
                }
                valueToBeShortened = 0;
            }
        }

        /// <summary>
        /// Reverse ALL points and Curves
        /// </summary>
        public void ReverseCurve() {
            // Swaps the ends and negates both tangents so they point along the new running
            // direction; each curve is reversed and the list order flipped. SketchSegments and the
            // pivot stay as they were.
            var tempPoint = StartPoint;
            var tempTangent = StartTangent;
            StartPoint = EndPoint;
            EndPoint = tempPoint;
            StartTangent = EndTangent.Scale(-1);
            EndTangent = tempTangent.Scale(-1);
            Curves = new LinkedList<Curve>(Curves.Select(curve => curve.ReverseCurve()).Reverse());
        }

        /// <summary>
        /// Returns the moving frame at a point. Curves are first brought into the local frame
        /// obtained by inverting the NewBentBeam.CreateCoordianteSystem matrix. Starting from the
        /// identity frame, each curve not passing within 1e-06 of point turns the frame to its end
        /// tangent. The first curve that does pass returns the frame, turned for an arc to the
        /// tangent at the closest parameter, then mapped by globalTransform. Throws
        /// ArgumentException if no curve passes.
        /// </summary>
        public CoordinateSystem GetCoordinatesInPoint(Point point) {
            var transform = new CoordinateSystem(Vector.UnitX, Vector.UnitY, Vector.UnitZ, Point.Zero);

            /* rotate path so that start tangent is global z */
            var globalTransform = NewBentBeam.CreateCoordianteSystem(this).ToMatrix();
            CoordinateSystem actualCoordinates;

            /* works only if path is read from start to end */
            foreach (var curve in Curves.Select(curve => curve.ApplyTransformImmutable(globalTransform.Invert())).ToList()) {
                if (curve.GetClosestPointOnCurve(point, out double parameter).DistanceTo(point) < 1e-06) {
                    if (curve.GetCurveType() == CurveType.LINE) {
                        actualCoordinates = transform.Transform(globalTransform);
                    } else {
                        actualCoordinates = ApplyTangentialDifference(transform, curve.EvaluateTangent(parameter))
                            .Transform(globalTransform);
                    }
                    return actualCoordinates;
                } else {
                    // A curve passed without a hit still turns the frame, so the frame carries
                    // every earlier direction change; this is why the walk must run from start to
                    // end.
                    transform = ApplyTangentialDifference(transform, curve.EvaluateTangent(curve.GetBounds().UMax));
                }
            }
            throw new ArgumentException("Point is not on curve");
        }


        /// <summary>
        /// Samples the path for a preview as frames paired with the length each covers, in the same
        /// local frame as GetCoordinatesInPoint. A line gives one entry at its start with its full
        /// length, and an arc gives arcResolution entries at equal parameter steps. Example: an arc
        /// over 0 to pi/2 at resolution 4 gives entries at 0, pi/8, pi/4 and 3pi/8, each covering a
        /// quarter of its length. With arcResolution 0 or less, an arc adds no entries.
        /// </summary>
        public List<(CoordinateSystem, double)> GetPreviewData(int arcResolution) {

            var resultData = new List<(CoordinateSystem, double)>();
            var transform = new CoordinateSystem(Vector.UnitX, Vector.UnitY, Vector.UnitZ, Point.Zero);

            /* rotate path so that start tangent is global z */
            var globalTransform = NewBentBeam.CreateCoordianteSystem(this).ToMatrix();

            foreach (Curve curve in Curves.Select(curve => curve.ApplyTransformImmutable(globalTransform.Invert())).ToList()) {
                var bounds = curve.GetBounds();
                var curveLength = curve.GetLength(bounds.UMin, bounds.UMax);
                // Turning to each curve's start tangent first keeps the frame continuous across a
                // corner between curves.
                transform = ApplyTangentialDifference(transform, curve.EvaluateTangent(bounds.UMin));

                switch (curve.GetCurveType()) {
                    case CurveType.LINE:
                        resultData.Add((new CoordinateSystem(transform.XAxis, transform.YAxis, transform.ZAxis,
                            curve.EvaluatePosition(bounds.UMin)), curveLength));
                        break;
                    case CurveType.ARC:
                        var segmLength = (bounds.UMax - bounds.UMin) / arcResolution;
                        for (int i = 0; i < arcResolution; i++) {
                            var currParameter = bounds.UMin + i * segmLength;
                            transform = ApplyTangentialDifference(transform, curve.EvaluateTangent(currParameter));
                            resultData.Add((new CoordinateSystem(transform.XAxis, transform.YAxis, transform.ZAxis,
                                curve.EvaluatePosition(currParameter)), curveLength / arcResolution));
                        }
                        break;
                    default: throw new Exception("Invalid curve type");
                }

            }

            return resultData;
        }

        /// <summary>
        /// Calculates sketchtransform matrix that would create a tangent in <param name="endTangent"></param>
        /// </summary>
        /// <param name="endTangent">end tangent that should be applied</param>
        private CoordinateSystem ApplyTangentialDifference(CoordinateSystem currentCoordinates, Vector endTangent) {
            
            // Turns the given frame toward endTangent. The tangent is expressed in the frame's
            // local axes and projected onto the XZ and YZ planes. The signed angles of these
            // projections to Z become a Y rotation and an X rotation, applied before the frame's
            // own matrix. Example: local tangent (1,0,1) gives a Y angle of pi/4, and yTangent
            // (0,0,1) gives an X angle of 0. A zero component under Math.Sign makes that angle 0.
            var resultSys = new CoordinateSystem(Vector.UnitX, Vector.UnitY, Vector.UnitZ, Point.Zero);
            
            var inverted = currentCoordinates.ToMatrix();
            
            /* get transformed tangent relative to new coordinate system */
            var newTangent = endTangent.Transform(inverted.Invert());

            /* project tangent into x-z and y-z plane respectively */
            var xTangent = new Vector(newTangent.X, 0d, newTangent.Z).Normalize();
            var yTangent = new Vector(0d, newTangent.Y, newTangent.Z).Normalize();

            /* get angle between new tangent and current z axis */
            var rotYVal = Math.Acos(Vector.UnitZ.Dot(xTangent)) * Math.Sign(xTangent.X);
            var rotXVal = Math.Acos(Vector.UnitZ.Dot(yTangent)) * Math.Sign(-yTangent.Y);

            /* construct transform matrix */
            inverted = Matrix.CreateRotationY(rotYVal);
            inverted = inverted.Multiply(Matrix.CreateRotationX(rotXVal));

            /* resulting transform */
            var transform = inverted.Multiply(currentCoordinates.ToMatrix());

            return resultSys.Transform(transform);
        }


        /// <summary>
        /// Writes the path into an existing sketch only when it differs from what is there. The
        /// sketch segments are chained from the origin, each starting within 1e-06 of the previous
        /// end, and chaining stops at the first gap. If the chain matches the stitched curves one
        /// for one after transform, nothing is edited. Otherwise the part and sketch are opened,
        /// every segment is deleted, the stitched curves are drawn in transformed coordinates, the
        /// sketch is closed and the assembly is made active.
        /// </summary>
        internal void RecreateInSketch(Sketch sketch, Matrix transform, bool mergeTangentLines) {
            var doc = Solidworks.ActiveDoc;
            var assDoc = Solidworks.ActiveAssembly;
            var selData = SelectionManager.CreateSelectData(512);
            var skMgr = doc.GetSketchManager();


            /* get original segments of sketch, sorted by contoured */
            List<SketchSegment> originalSegments = new List<SketchSegment>();
            // A working copy; matched segments are removed from it so that each is used once.
            var tempSegments = sketch.GetSketchSegments().ToList();
            Point currentPoint = Point.Zero;

            /* create new militant curves */
            List<Curve> militantCurves = CreateStitchedCurves();


            while (tempSegments.Count > 0) {
                var nextSegment = tempSegments
                    .FirstOrDefault(segment => segment.EvaluatePosition(segment.GetBounds().UMin).DistanceTo(currentPoint) < 1e-06);

                /* pathological case: sketch contains segments that do not belong to closed curve */
                if (nextSegment == null) { break; }

                originalSegments.Add(nextSegment);
                tempSegments.Remove(nextSegment);
                currentPoint = nextSegment.EvaluatePosition(nextSegment.GetBounds().UMax);
            } /* default case segments.Count == militant curves.Count */




            var transformedCurves = militantCurves.Select(curve => curve.ApplyTransformImmutable(transform)).ToList();

            /* only replace segments when segment BUT NOT TANGENTS changed */
            if (originalSegments.Count == militantCurves.Count) {
                var predicate = true;
                for (var i = 0; i < originalSegments.Count; i++) {
                    var bounds = originalSegments[i].GetBounds();
                    var copy = originalSegments[i].GetCurve().Copy();
                    // Each original is compared as its own curve trimmed to the segment's bounds.
                    copy = copy.TrimmCurve(copy.EvaluatePosition(bounds.UMin), copy.EvaluatePosition(bounds.UMax));

                    predicate &= copy.IsEqual(transformedCurves[i], 2);
                }
                if (predicate) { return; }
            }

            // The sketch's component is selected and its part opened for editing before the sketch
            // itself can be edited.
            sketch.ToFeature().GetComponentOfEntity().SelectStrict(false, selData);
            assDoc.EditSelectedPart();
            skMgr.EditSketch(sketch);
            skMgr.AddToDB = true;
            SelectionManager.ClearSelection();

            /* select all segments in active sketch to be deleted */
            sketch.GetSketchSegments().Aggregate(true, (acc, next) => acc && next.Select(true, selData));
            doc.DeleteSelection(true, true);



            foreach (var curve in militantCurves) {
                var bounds = curve.GetBounds();
                // An arc is drawn through its two ends and the point at the middle of its
                // parameter range, which fixes the side it bulges to.
                double midPoint = bounds.UMin + ((bounds.UMax - bounds.UMin) / 2);
                switch (curve.GetCurveType()) {

                    case CurveType.LINE:
                        skMgr.CreateLine(curve.EvaluatePosition(bounds.UMin).Transform(transform),
                            curve.EvaluatePosition(bounds.UMax).Transform(transform))
                                .ToSketchSegment();
                        break;
                    case CurveType.ARC:
                        skMgr.Create3PointArc(curve.EvaluatePosition(bounds.UMin).Transform(transform),
                            curve.EvaluatePosition(bounds.UMax).Transform(transform),
                            curve.EvaluatePosition(midPoint).Transform(transform));
                        break;
                }
            }

            // AddToDB is turned off again before InsertSketch closes the sketch and the assembly
            // is made active.
            skMgr.AddToDB = false;
            skMgr.InsertSketch(true);
            assDoc.EditActiveAssembly();
        }

        /// <summary>
        /// Merges each run of consecutive lines whose direction is parallel to the run's first
        /// line, within 1e-06 on the absolute dot product, into one line from the first start to
        /// the last end. Arcs close a run and pass through unchanged. Only directions are compared,
        /// not offsets. Example: lines (0,0)-(1,0) and (1,0)-(3,0), then an arc and a line, give
        /// line (0,0)-(3,0), the arc and the line.
        /// </summary>
        private List<Curve> CreateStitchedCurves() {
            var result = new List<Curve>();
            var colinearLines = new List<Curve>();

            // Closes the current run; First and Last throw on an empty list, so it is called only
            // when colinearLines holds a line.
            void AddStitchedLine() {
                var start = colinearLines.First();
                var end = colinearLines.Last();
                var startBounds = start.GetBounds();
                var endBounds = end.GetBounds();
                var stitchedLine = Modeler.CreateTrimmedLine(start.EvaluatePosition(startBounds.UMin),
                    end.EvaluatePosition(endBounds.UMax));
                result.Add(stitchedLine);
                colinearLines.Clear();
            }

            for (int i = 0; i < Curves.Count; i++) {
                var currCurve = Curves.ElementAt(i);

                if (currCurve.IsLine) {
                    if (!colinearLines.Any()) {
                        colinearLines.Add(currCurve);
                    } else {
                        var dotValue = 1d;
                        (_, Vector currTangent) = currCurve.GetLineParams();
                        currTangent = currTangent.Normalize();
                        (_, Vector prevTangent) = colinearLines[0].GetLineParams();
                        prevTangent = prevTangent.Normalize();
                        // A non-parallel line closes the run and starts a new run with itself.
                        if (dotValue - Math.Abs(currTangent.Dot(prevTangent)) < 1e-06) {
                            colinearLines.Add(currCurve);
                        } else {
                            AddStitchedLine();
                            colinearLines.Add(currCurve);
                        }
                    }
                } else {

                    if (colinearLines.Any()) {
                        AddStitchedLine();
                    }

                    result.Add(currCurve);
                }
            }

            // A run still open at the end of the path is flushed here.
            if (colinearLines.Any()) {
                AddStitchedLine();
            }

            return result;
        }

        /// <summary>
        /// Moves the points of an existing line or arc segment onto the matching points of curve
        /// after transform: each point is selected alone and moved by the difference between target
        /// and current position. Returns false without change when the types differ, and throws if
        /// a point cannot be selected.
        /// </summary>
        private bool ChangeSegment(SketchSegment segment, Curve curve, Matrix transform) {
            if (segment.GetCurve().GetCurveType() != curve.GetCurveType()) { return false; }

            var skMgr = Solidworks.ActiveDoc.GetSketchManager();
            var currSketch = skMgr.ActiveSketch;
            var currCurveBounds = curve.GetBounds();
            var currPointStart = curve.EvaluatePosition(currCurveBounds.UMin).Transform(transform);
            var currPointEnd = curve.EvaluatePosition(currCurveBounds.UMax).Transform(transform);

            switch (curve.GetCurveType()) {
                case CurveType.LINE:
                    (SketchPoint start, SketchPoint end) = segment.ToSketchLine().GetSketchPoints();
                    if (!start.Select(false, SelectionManager.CreateSelectData(0))) { throw new Exception("Vould not select start point"); }
                    skMgr.MoveOrCopy(false, 0, true, Point.Zero, currPointStart.Subtract(start.Position).ToPoint());
                    if (!end.Select(false, SelectionManager.CreateSelectData(0))) { throw new Exception("Vould not select end point"); }
                    skMgr.MoveOrCopy(false, 0, true, Point.Zero, currPointEnd.Subtract(end.Position).ToPoint());
                    return true;
                case CurveType.ARC:
                    (Point center, _, double radius) = curve.GetCircleParams();
                    center = center.Transform(transform);
                    (SketchPoint start2, SketchPoint end2, SketchPoint center2) = segment.ToSketchArc().GetSketchPoints();
                    if (!start2.Select(false, SelectionManager.CreateSelectData(0))) { throw new Exception("Vould not select start point"); }
                    skMgr.MoveOrCopy(false, 0, true, Point.Zero, currPointStart.Subtract(start2.Position).ToPoint());
                    if (!end2.Select(false, SelectionManager.CreateSelectData(0))) { throw new Exception("Vould not select end point"); }
                    skMgr.MoveOrCopy(false, 0, true, Point.Zero, currPointEnd.Subtract(end2.Position).ToPoint());
                    if (!center2.Select(false, SelectionManager.CreateSelectData(0))) { throw new Exception("Vould not select center point"); }
                    // For an arc the center is moved too, onto the transformed center of curve.
                    skMgr.MoveOrCopy(false, 0, true, Point.Zero, center.Subtract(center2.Position).ToPoint());
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Selects oldSegment, adds newSegment to the selection with the same select data, and lets
        /// the sketch manager replace one with the other. Returns false early when the curve types
        /// differ, otherwise the result of ReplaceEntity.
        /// </summary>
        private bool ExchangeSegment(SketchSegment oldSegment, SketchSegment newSegment, SketchManager sketchManager) {

            if (oldSegment.GetCurve().GetCurveType() != newSegment.GetCurve().GetCurveType()) { return false; }

            var selData = SelectionManager.CreateSelectData(0);
            oldSegment.Select(false, selData);
            newSegment.Select(true, selData);
            return sketchManager.ReplaceEntity(false);
        }



        /// <summary>
        /// Saves the path as one PivotalSegment child and one Segment child per added segment, each
        /// a persistent reference to the sketch segment written as a hex string. No geometry is
        /// stored, so the path is rebuilt from the model on load.
        /// </summary>
        public XElement ToXElement() {
            var xElement = new XElement(XmlData.PathElementName);

            xElement.Add(new XElement(XmlData.PivotalElementName, PersistReference.Create(pivotalSegment).ToHexString()));

            foreach (var segment in SketchSegments) {
                xElement.Add(new XElement(XmlData.SegmentElementName, PersistReference.Create(segment).ToHexString()));
            }

            return xElement;
        }


        /// <summary>
        /// Restores a path written by ToXElement: the pivot goes first and the rest attach by the
        /// same greedy search as the list constructor, so stored order does not matter. Returns
        /// false, with path left null, for a wrong element name, segments that no longer form a
        /// path, or any exception while reading, such as a missing PivotalSegment element.
        /// </summary>
        public static bool TryParse(XElement xmlElement, out ConstructionPath path) {
            path = null;
            if (xmlElement.Name != XmlData.PathElementName) { return false; }

            try {
                var firstSegment = PersistReference.FromHexString(xmlElement.Element(XmlData.PivotalElementName).Value).GetObjectStrict<SketchSegment>();
                var remainingSegments = xmlElement.Elements(XmlData.SegmentElementName).Select(elem => PersistReference.FromHexString(elem.Value).GetObjectStrict<SketchSegment>()).ToList();

                var newPath = new ConstructionPath(firstSegment);
                while (remainingSegments.Count > 0) {
                    var next = remainingSegments.FirstOrDefault(seg => newPath.TryAddSketchSegment(seg));
                    if (next == null) {
                        return false;
                    }
                    remainingSegments.Remove(next);
                }
                path = newPath;
                return true;
            } catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// Element names shared by ToXElement and TryParse; changing them makes XML written with
        /// the old names unreadable by TryParse.
        /// </summary>
        internal static class XmlData {
            public const string PathElementName = "ConstructionPath";
            public const string PivotalElementName = "PivotalSegment";
            public const string SegmentElementName = "Segment";
        }

    }
}
