/*
 * Walks the segments of a beam's 2D sketch one at a time, chaining them end to end, and works out
 * the beam's frame, points and arc data for each one. The constructors load the sketch segments
 * and the section offsets. Each NextSegment call takes the unvisited segment that touches the
 * current path point and removes it from the list. The previous end point becomes the next start
 * point, and after an arc the X/Y/Z frame is rotated by that arc. Callers loop on NextSegment
 * until it returns false, or call Reset to walk again.
 */
using System;
using System.Collections.Generic;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Sketches;
using Zenledex.Core.Numerics;
using Zenledex.Types.Beams;
using Zenledex.Part.Beams.Specific;

namespace Zenledex.Part.Beams.Bent.New
{
    /// <summary>
    /// Iterates through the 2D beam sketch and calculates 3D beam geometry 
    /// </summary>
    public class BeamPathIterator
    {
        /// <summary>
        /// Unvisited segments with their endpoints; entries are removed as they are consumed, so
        /// the list shrinks to empty over the walk.
        /// </summary>
        private readonly List<(SketchSegment segment, Point start, Point end)> segments;
        private readonly Sketch sketch;
        /// <summary>
        /// Half the section width or height, signed by the parallel offset flags; only the
        /// bent-beam constructor sets these, otherwise they stay zero.
        /// </summary>
        private readonly double sectionOffsetX;
        private readonly double sectionOffsetY;
        private bool started = false;

        /// <summary>
        /// Combines the component transform with the inverse of the sketch's model-to-sketch
        /// transform.
        /// </summary>
        public readonly Matrix ToGlobalTransform;

        public SketchSegment Segment { get; private set; }
        public SegmentType SegmentType { get; private set; }
        public SketchArc Arc { get; private set; }
        public SketchLine Line { get; private set; }
        /// <summary>
        /// X, Y and Z start as the unit axes and are rotated after each arc, so they describe the
        /// frame at the start of the current segment.
        /// </summary>
        public Vector X { get; private set; } = Vector.UnitX;
        public Vector Y { get; private set; } = Vector.UnitY;
        public Vector Z { get; private set; } = Vector.UnitZ;
        public Vector LineVector { get; private set; }
        public Vector ArcAxis { get; private set; }
        public double ArcAngle { get; private set; }
        public Vector ArcStartDir { get; private set; }
        public Vector ArcEndDir { get; private set; }
        public Point BeamStartPoint { get; private set; }
        public Point BeamEndPoint { get; private set; }
        public Plane BeamArcPlane { get; private set; }
        public Point BeamArcCenterPoint { get; private set; }
        public double BeamArcRadius { get; private set; }
        /// <summary>
        /// True as soon as the final segment has been taken, i.e. during the last successful
        /// NextSegment call.
        /// </summary>
        public bool IsLast => segments.Count == 0;
        public bool IsFirst { get; private set; } = false;
        public Point PathStartPoint { get; private set; }
        public Point PathEndPoint { get; private set; }
        public Point PathArcCenterPoint { get; private set; }

        public BeamPathIterator(NewBentBeam bentBeam)
        {
            sketch = bentBeam.Component.GetFeatureByName("Curve").GetAsSpecificFeature<Sketch>();
            Matrix beamToGlobal = bentBeam.Component.Transform;
            ToGlobalTransform = beamToGlobal.Multiply(sketch.ModelToSketchTransform.Invert());

            segments = new List<(SketchSegment segment, Point start, Point end)>();
            foreach (var segment in sketch.GetSketchSegments())
            {
                var (p1, p2) = segment.GetPoints();
                segments.Add((segment, p1, p2));
            }

            ParallelOffsetFlags offsets = bentBeam.Offsets.ParallelOffsets;
            IBaseBeamDimensions dimensions = bentBeam.Identifier.Dimensions;
            double width = dimensions.WidthInX;
            double height = dimensions.HeightInY;
            sectionOffsetX = 0.0;
            sectionOffsetY = 0.0;
            if (offsets.HasFlag(ParallelOffsetFlags.Left))
            {
                sectionOffsetX = width / 2.0;
            }
            else if (offsets.HasFlag(ParallelOffsetFlags.Right))
            {
                sectionOffsetX = -width / 2.0;
            }
            if (offsets.HasFlag(ParallelOffsetFlags.Bottom))
            {
                sectionOffsetY = -height / 2.0;
            }
            else if (offsets.HasFlag(ParallelOffsetFlags.Top))
            {
                sectionOffsetY = height / 2.0;
            }

            // Example: Left and Bottom with width 100 and height 50 give offsets 50 and -25, so
            // the walk starts at (-50, 25, 0); the sketch needs an endpoint there within 1e-6.
            PathStartPoint = new Point(-sectionOffsetX, -sectionOffsetY, 0.0);
        }

        public BeamPathIterator(Component beamComponent)
        {
            // No offsets are read here, so PathStartPoint keeps its default and the search begins
            // from that point.
            sketch = beamComponent.GetFeatureByName("SystemAchse").GetAsSpecificFeature<Sketch>();
            Matrix beamToGlobal = beamComponent.Transform;
            ToGlobalTransform = beamToGlobal.Multiply(sketch.ModelToSketchTransform.Invert());

            segments = new List<(SketchSegment segment, Point start, Point end)>();
            foreach (var segment in sketch.GetSketchSegments())
            {
                var (p1, p2) = segment.GetPoints();
                segments.Add((segment, p1, p2));
            }
        }

        /// <summary>
        /// Reloads the segments from the sketch and clears every derived value, so the next
        /// NextSegment starts the walk afresh from the offset start point.
        /// </summary>
        public void Reset()
        {
            started = false;
            segments.Clear();
            foreach (var segment in sketch.GetSketchSegments())
            {
                var (p1, p2) = segment.GetPoints();
                segments.Add((segment, p1, p2));
            }

            Segment = null;
            Arc = null;
            Line = null;
            IsFirst = false;
            X = Vector.UnitX;
            Y = Vector.UnitY;
            Z = Vector.UnitZ;
            LineVector = default;
            ArcAxis = default;
            ArcAngle = 0.0;
            ArcStartDir = default;
            ArcEndDir = default;
            BeamStartPoint = default;
            BeamEndPoint = default;
            BeamArcPlane = default;
            BeamArcCenterPoint = default;
            BeamArcRadius = 0.0;
            PathStartPoint = new Point(-sectionOffsetX, -sectionOffsetY, 0.0);
            PathEndPoint = default;
            PathArcCenterPoint = default;
        }

        public bool NextSegment()
        {
            // Once every segment is consumed, returns false and leaves the last segment's values
            // in place.
            if (segments.Count == 0)
            {
                return false;
            }

            // IsFirst is true only during the first successful call and false on all later ones.
            if (!started)
            {
                started = true;
                IsFirst = true;
            }
            else
            {
                if (IsFirst)
                {
                    IsFirst = false;
                }
            }

            // Must run before the search below, because the search matches against the updated
            // PathStartPoint.
            if (Segment != null)
            {
                BeamStartPoint = BeamEndPoint;
                PathStartPoint = PathEndPoint;
                if (SegmentType == SegmentType.Arc)
                {
                    // Rotating by the arc's signed axis and swept angle carries the frame from the
                    // arc's start to its end, ready for the next segment.
                    Matrix rotBeamToBeam = Matrix.CreateFromAxisAngle(ArcAxis, ArcAngle);
                    X = X.Transform(rotBeamToBeam);
                    Y = Y.Transform(rotBeamToBeam);
                    Z = Z.Transform(rotBeamToBeam);
                }
                Segment = null;
            }

            // The first segment found wins, and a segment may be walked in either direction.
            for (int i = 0; i != segments.Count; i++)
            {
                var (segment, start, end) = segments[i];
                var v = start.Subtract(PathStartPoint);
                if (v.Length() < 1e-6)
                {
                    segments.RemoveAt(i);
                    Segment = segment;
                    PathEndPoint = end;
                    break;
                }

                v = end.Subtract(PathStartPoint);
                if (v.Length() < 1e-6)
                {
                    segments.RemoveAt(i);
                    Segment = segment;
                    // Matched at its end, so the segment is walked backwards and its stored start
                    // becomes the path end.
                    PathEndPoint = start;
                    break;
                }
            }

            SegmentType = Segment.GetSegmentType();
            switch (SegmentType)
            {
                case SegmentType.Arc:
                    Arc = Segment.ToSketchArc();
                    PathArcCenterPoint = Arc.Center;
                    ArcAxis = Arc.Normal;
                    // The stored start point shows whether this arc is walked forwards or
                    // reversed.
                    var (arcStart, _) = Segment.GetPoints();
                    if (arcStart.Subtract(PathStartPoint).Length() >= 1e-6)
                    {
                        // The arc is stored reversed relative to the walk, so it turns the other
                        // way about its normal.
                        ArcAxis = Arc.Normal.Scale(-1.0);
                    }
                    // The beam arc lies in the plane through the beam start with the arc axis as
                    // normal. Its centre is the path centre projected onto that plane, so an
                    // offset beam can get a different radius than the path arc.
                    BeamArcPlane = new Plane(BeamStartPoint, ArcAxis);
                    BeamArcCenterPoint = BeamArcPlane.ProjectPointOntoPlane(PathArcCenterPoint);
                    var v = BeamStartPoint.Subtract(BeamArcCenterPoint);
                    BeamArcRadius = v.Length();
                    ArcStartDir = v.Normalize();
                    // The end direction is taken from the path arc's centre and end point.
                    v = PathEndPoint.Subtract(PathArcCenterPoint);
                    ArcEndDir = v.Normalize();
                    // The clamp is necessary because of rounding errors and out of range exceptions.
                    ArcAngle = Math.Acos(Math.Max(-1.0, Math.Min(1.0, ArcStartDir.Dot(ArcEndDir))));
                    // The normal of the beam sketch can have any position in relation to the arc.
                    // This means that in the following lines the sign of the angle is corrected for.
                    if (Z.Dot(ArcEndDir) < 0.0)
                    {
                        // Example: a raw angle of π/2 with Z pointing away from the end direction
                        // becomes 3π/2.
                        ArcAngle = 2 * Math.PI - ArcAngle;
                    }
                    // The beam end lies at the beam radius along the end direction from the
                    // projected centre.
                    BeamEndPoint = BeamArcCenterPoint.Add(ArcEndDir.Scale(BeamArcRadius));
                    break;

                case SegmentType.Line:
                    Line = Segment.ToSketchLine();
                    // A line moves the beam end by the same vector as the path, so the section
                    // offset is unchanged along a line.
                    LineVector = PathEndPoint.Subtract(PathStartPoint);
                    BeamEndPoint = BeamStartPoint.Add(LineVector);
                    break;
            }

            return true;
        }
    }
}
