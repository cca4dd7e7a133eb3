/*
 * A small in-memory boundary model. FakeBody keeps a list of FaceSpec records, each with a normal
 * plus polygon or circle loops. GetFaces builds FakeFace, FakeContour and FakeCoEdge objects from
 * those records on first use and caches them. While building, one FakeEdge is shared per
 * coordinate key, and each edge records every face that uses it, which is how adjacency is found.
 * ApplyTransform rewrites the records and drops the cache, so the next GetFaces rebuilds the faces
 * from the new coordinates. Plate and Tube assemble box faces and add round holes. Queries this
 * model does not need throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Common.Geometry.Edges;
using Zenledex.Core.Common.Geometry.Faces;
using Zenledex.Core.Numerics;

namespace NumericalControl.Tests
{
    /// <summary>
    /// A small boundary model for the NC writer: planar polygon faces (with polygon or circle holes) and
    /// cylinder walls of round holes. Faces sharing an edge (same end points or same circle) are adjacent.
    /// </summary>
    internal class FakeBody : IBody
    {
        /// <summary>
        /// A loop is a circle exactly when Points is null; Center, Radius and Axis are used only in
        /// that case.
        /// </summary>
        internal class Loop { public List<Point> Points; public Point Center; public double Radius; public Vector Axis; public bool IsCircle => Points == null; }
        /// <summary>
        /// Loops[0] is the outer boundary and any further loops are holes. A cylinder spec instead
        /// holds the two circle ends of a hole, and its face reads both of them.
        /// </summary>
        internal class FaceSpec { public Vector Normal; public List<Loop> Loops = new List<Loop>(); public bool IsCylinder; }

        /// <summary>
        /// specs is the source data, and faces is a cache derived from it that is null until built.
        /// </summary>
        private readonly List<FaceSpec> specs;
        private List<IFace> faces;
        public string Name { get; set; }

        /// <summary>
        /// The given list is kept as it is, not copied.
        /// </summary>
        internal FakeBody(List<FaceSpec> specs) { this.specs = specs; }

        /// <summary>
        /// Creates new FaceSpec and Loop objects and new point lists. ApplyTransform on the copy
        /// then reassigns only the copy's fields, leaving this body's specs as they were. The copy
        /// builds its own faces cache.
        /// </summary>
        public IBody Copy() => new FakeBody(specs.Select(s => new FaceSpec
        {
            Normal = s.Normal, IsCylinder = s.IsCylinder,
            Loops = s.Loops.Select(l => new Loop { Points = l.Points?.ToList(), Center = l.Center, Radius = l.Radius, Axis = l.Axis }).ToList()
        }).ToList());

        /// <summary>
        /// Normals and circle axes are transformed as vectors and points as points. Clearing faces
        /// forces a rebuild, which also recomputes the edge keys from the moved coordinates.
        /// </summary>
        public void ApplyTransform(Matrix m)
        {
            foreach (FaceSpec s in specs)
            {
                s.Normal = s.Normal.Transform(m);
                foreach (Loop l in s.Loops)
                {
                    if (l.IsCircle) { l.Center = l.Center.Transform(m); l.Axis = l.Axis.Transform(m); }
                    else l.Points = l.Points.Select(p => p.Transform(m)).ToList();
                }
            }
            faces = null;
        }

        /// <summary>
        /// Uses only polygon corners and circle centers, not circle rims. A body with no loops
        /// throws, because LINQ Min and Max reject an empty sequence.
        /// </summary>
        public (Point lowestPoint, Point highestPoint) GetBoundingBox()
        {
            var points = specs.SelectMany(s => s.Loops).SelectMany(l => l.IsCircle ? new[] { l.Center } : l.Points.ToArray()).ToList();
            return (new Point(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
                    new Point(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z)));
        }

        public IEnumerable<IFace> GetFaces()
        {
            if (faces == null) Build();
            return faces;
        }

        public IEnumerable<IVertex> GetVertices() => throw new NotSupportedException();
        public IEnumerable<IEdge> GetEdges() => throw new NotSupportedException();
        public IBody[] PerformOperation(IBody toolBody, BodyOperationType operationType) => throw new NotSupportedException();

        /// <summary>
        /// Rounds each coordinate to seven decimals with invariant formatting. For example, (1, 2,
        /// 0.5) becomes "1.0000000;2.0000000;0.5000000", so corners equal to that precision fall on
        /// the same edge key.
        /// </summary>
        private static string Key(Point p) => string.Format(CultureInfo.InvariantCulture, "{0:F7};{1:F7};{2:F7}", p.X, p.Y, p.Z);

        /// <summary>
        /// A single dictionary spans all faces, so an edge met by a second face is reused, and that
        /// face is added to the edge's Faces list.
        /// </summary>
        private void Build()
        {
            var edges = new Dictionary<string, FakeEdge>();
            faces = new List<IFace>();
            foreach (FaceSpec spec in specs)
            {
                FakeFace face = spec.IsCylinder ? new FakeCylinderFace(spec) : (FakeFace)new FakePlaneFace(spec);
                foreach (Loop loop in spec.Loops)
                {
                    // The first loop added to a face becomes its outer contour; every later loop
                    // becomes an inner one.
                    var contour = new FakeContour(face, face.Contours.Count == 0);
                    if (loop.IsCircle)
                    {
                        // The circle key combines the center and the radius. The loop that
                        // AddHoles puts into both a wall and a cylinder therefore yields one arc
                        // shared by both faces. The axis is not part of the key.
                        string key = "C" + Key(loop.Center) + loop.Radius.ToString("F7", CultureInfo.InvariantCulture);
                        if (!edges.TryGetValue(key, out FakeEdge edge)) edges[key] = edge = new FakeArc(key, loop.Center, loop.Radius, loop.Axis);
                        edge.Faces.Add(face);
                        // A full circle is one co-edge that starts and ends at the arc's
                        // parameter-0 point.
                        contour.CoEdges.Add(new FakeCoEdge(edge, contour, edge.Evaluate(0), edge.Evaluate(0)));
                    }
                    else
                    {
                        for (int i = 0; i < loop.Points.Count; i++)
                        {
                            Point a = loop.Points[i], b = loop.Points[(i + 1) % loop.Points.Count];
                            // The two end keys are ordered ordinally, so a→b on one face and b→a
                            // on its neighbour give the same key and the same edge.
                            string key = string.CompareOrdinal(Key(a), Key(b)) < 0 ? Key(a) + "|" + Key(b) : Key(b) + "|" + Key(a);
                            if (!edges.TryGetValue(key, out FakeEdge edge)) edges[key] = edge = new FakeLine(key, a, b);
                            edge.Faces.Add(face);
                            // The co-edge keeps this face's direction, while the shared line keeps
                            // the direction of the face that created it. IsInEdgeSense compares
                            // the two.
                            contour.CoEdges.Add(new FakeCoEdge(edge, contour, a, b));
                        }
                    }
                    face.Contours.Add(contour);
                }
                faces.Add(face);
            }
        }

        /// <summary>A plate from (0,0,0) to (length, width, thickness) with round through holes (x, y, diameter) seen from +Z.</summary>
        internal static FakeBody Plate(double length, double width, double thickness, params (double x, double y, double d)[] holes)
        {
            // Box yields the +Z face first, which AddHoles needs to find the top face before any
            // cylinder spec.
            var specs = Box(0, length, 0, width, 0, thickness);
            AddHoles(specs, thickness, 0, holes);
            return new FakeBody(specs);
        }

        /// <summary>A rectangular tube along X, outer size width (Y) by height (Z), wall thickness t, holes through its +Z wall.</summary>
        internal static FakeBody Tube(double length, double width, double height, double t, params (double x, double y, double d)[] holes)
        {
            // The inner box has the same length, inset by t on both sides in Y and Z. For example,
            // width 100 with t 4 gives an inner span from 4 to 96.
            var outer = Box(0, length, 0, width, 0, height);
            var inner = Box(0, length, t, width - t, t, height - t);
            var specs = new List<FaceSpec>();
            // Outer walls, then the inner walls facing into the hollow, then the two ends with the hollow as hole.
            specs.AddRange(outer.Where(s => Math.Abs(s.Normal.X) < 0.5));
            // Each inner wall gets a flipped normal and a reversed loop, which keeps the loop
            // counter-clockwise as seen against the new normal.
            foreach (FaceSpec s in inner.Where(s => Math.Abs(s.Normal.X) < 0.5))
            {
                s.Normal = s.Normal.Scale(-1);
                s.Loops[0].Points.Reverse();
                specs.Add(s);
            }
            foreach (FaceSpec end in outer.Where(s => Math.Abs(s.Normal.X) > 0.5))
            {
                // Each end takes the inner end face that has the same normal, so the hollow lies
                // in the same X plane. Reversing it makes the hole run opposite to the outer loop,
                // and its corners share edge keys with the inner walls.
                var hollow = inner.First(s => s.Normal.Dot(end.Normal) > 0.5).Loops[0].Points.ToList();
                hollow.Reverse();
                end.Loops.Add(new Loop { Points = hollow });
                specs.Add(end);
            }
            // Holes run from the outer top at z = height to the inner top wall at z = height − t.
            // For height 60 and t 4, that is 60 down to 56.
            AddHoles(specs, height, height - t, holes);
            return new FakeBody(specs);
        }

        /// <summary>
        /// Each hole puts the same upper and lower Loop objects into the wall faces and into a new
        /// cylinder spec, so Build makes the wall and the cylinder adjacent. The First searches
        /// read Loops[0].Points[0] and rely on reaching a wall before the cylinder specs appended
        /// at the end, whose loops have no Points.
        /// </summary>
        private static void AddHoles(List<FaceSpec> specs, double top, double bottom, (double x, double y, double d)[] holes)
        {
            foreach (var (x, y, d) in holes)
            {
                var upper = new Loop { Center = new Point(x, y, top), Radius = d / 2, Axis = Vector.UnitZ };
                var lower = new Loop { Center = new Point(x, y, bottom), Radius = d / 2, Axis = Vector.UnitZ };
                specs.First(s => s.Normal.Z > 0.5 && Math.Abs(s.Loops[0].Points[0].Z - top) < 1e-9).Loops.Add(upper);
                specs.First(s => s.Normal.Z < -0.5 && Math.Abs(s.Loops[0].Points[0].Z - bottom) < 1e-9).Loops.Add(lower);
                specs.Add(new FaceSpec { Normal = Vector.UnitZ, IsCylinder = true, Loops = { upper, lower } });
            }
        }

        /// <summary>The six faces of an axis-parallel box, each loop counter-clockwise seen against its normal.</summary>
        private static List<FaceSpec> Box(double x0, double x1, double y0, double y1, double z0, double z1)
        {
            // Builds a face with one polygon loop from the listed corners.
            FaceSpec F(Vector n, params Point[] p) => new FaceSpec { Normal = n, Loops = { new Loop { Points = p.ToList() } } };
            return new List<FaceSpec>
            {
                F(Vector.UnitZ, new Point(x0, y0, z1), new Point(x1, y0, z1), new Point(x1, y1, z1), new Point(x0, y1, z1)),
                F(Vector.UnitZ.Scale(-1), new Point(x0, y0, z0), new Point(x0, y1, z0), new Point(x1, y1, z0), new Point(x1, y0, z0)),
                F(Vector.UnitY, new Point(x0, y1, z0), new Point(x0, y1, z1), new Point(x1, y1, z1), new Point(x1, y1, z0)),
                F(Vector.UnitY.Scale(-1), new Point(x0, y0, z0), new Point(x1, y0, z0), new Point(x1, y0, z1), new Point(x0, y0, z1)),
                F(Vector.UnitX, new Point(x1, y0, z0), new Point(x1, y1, z0), new Point(x1, y1, z1), new Point(x1, y0, z1)),
                F(Vector.UnitX.Scale(-1), new Point(x0, y0, z0), new Point(x0, y0, z1), new Point(x0, y1, z1), new Point(x0, y1, z0)),
            };
        }
    }

    /// <summary>
    /// Holds only a point. FakeContour and the edges create new instances on each call.
    /// </summary>
    internal class FakeVertex : IVertex
    {
        public Point Point { get; }
        internal FakeVertex(Point point) { Point = point; }
        public IEnumerable<IEdge> GetAdjacentEdges() => throw new NotSupportedException();
        public IEnumerable<IFace> GetAdjacentFaces() => throw new NotSupportedException();
    }

    /// <summary>
    /// Key identifies the edge. Faces is filled by Build in face order.
    /// </summary>
    internal abstract class FakeEdge : IEdge
    {
        internal readonly string Key;
        internal readonly List<IFace> Faces = new List<IFace>();
        protected FakeEdge(string key) { Key = key; }
        public abstract IVertex StartVertex { get; }
        public abstract IVertex EndVertex { get; }
        public double UMin => 0;
        public abstract double UMax { get; }
        public abstract double Length { get; }
        public abstract Point Evaluate(double U);
        public abstract Vector EvaluateTangent(double U);
        /// <summary>
        /// Returns the first two faces. An edge used by fewer than two faces throws when the list
        /// is indexed.
        /// </summary>
        public (IFace, IFace) GetAdjacentFaces() => (Faces[0], Faces[1]);
        /// <summary>
        /// Compares keys only and ignores resolution.
        /// </summary>
        public bool IsEqual(IEdge otherEdge, int resolution = 2) => otherEdge is FakeEdge e && e.Key == Key;
        public IEnumerable<IEdge> GetTangentEdges() => Enumerable.Empty<IEdge>();
    }

    /// <summary>
    /// U is the distance from start, so Evaluate(Length) returns the end point.
    /// </summary>
    internal class FakeLine : FakeEdge, ILine
    {
        private readonly Point start, end;
        internal FakeLine(string key, Point start, Point end) : base(key) { this.start = start; this.end = end; }
        public override IVertex StartVertex => new FakeVertex(start);
        public override IVertex EndVertex => new FakeVertex(end);
        public Point RootPoint => start;
        /// <summary>
        /// Recomputed on each call from the stored end points.
        /// </summary>
        public Vector Direction => end.Subtract(start).Normalize();
        public override double UMax => Length;
        public override double Length => start.DistanceTo(end);
        public override Point Evaluate(double U) => start.Add(Direction.Scale(U));
        public override Vector EvaluateTangent(double U) => Direction;
    }

    /// <summary>
    /// A full circle parameterized by angle U from 0 to 2π, using a and b as axes in its plane.
    /// </summary>
    internal class FakeArc : FakeEdge, IArc
    {
        private readonly Vector axis, a, b;
        internal FakeArc(string key, Point center, double radius, Vector axis) : base(key)
        {
            Center = center; Radius = radius; this.axis = axis.Normalize();
            // When the axis is not close to X, a is X with its component along the axis removed,
            // because −(X×n)×n = X − (X·n)n. For an axis along Z, a is X. Otherwise a is UnitY.
            a = Math.Abs(this.axis.X) < 0.9 ? Vector.UnitX.Cross(this.axis).Cross(this.axis).Scale(-1).Normalize() : Vector.UnitY;
            // b = axis × a, which puts b a quarter turn from a. For axis Z and a = X, b is Y.
            b = this.axis.Cross(a);
        }
        public bool IsCircle => true;
        public Point Center { get; }
        public double Radius { get; }
        public override IVertex StartVertex => new FakeVertex(Evaluate(0));
        public override IVertex EndVertex => new FakeVertex(Evaluate(UMax));
        public override double UMax => 2 * Math.PI;
        public override double Length => 2 * Math.PI * Radius;
        /// <summary>
        /// Example: center (300, 50, 60), radius 6.5, axis Z. U = 0 gives (306.5, 50, 60), and U =
        /// π/2 gives (300, 56.5, 60).
        /// </summary>
        public override Point Evaluate(double U) => Center.Add(a.Scale(Radius * Math.Cos(U))).Add(b.Scale(Radius * Math.Sin(U)));
        /// <summary>
        /// The tangent is not scaled by the radius.
        /// </summary>
        public override Vector EvaluateTangent(double U) => a.Scale(-Math.Sin(U)).Add(b.Scale(Math.Cos(U)));
    }

    internal class FakeCoEdge : ICoEdge
    {
        private readonly FakeEdge edge;
        private readonly IContour contour;
        internal FakeCoEdge(FakeEdge edge, IContour contour, Point start, Point end) { this.edge = edge; this.contour = contour; StartPoint = start; EndPoint = end; }
        public Point StartPoint { get; }
        public Point EndPoint { get; }
        public IEdge GetEdge() => edge;
        public IContour GetContour() => contour;
        public ICoEdge GetPartner() => throw new NotSupportedException();
        /// <summary>
        /// True when the co-edge starts at the edge's parameter-0 point. This always holds for
        /// circles. For lines it holds for the face that created the edge and fails for the
        /// neighbour that runs b→a.
        /// </summary>
        public bool IsInEdgeSense() => edge.Evaluate(0).DistanceTo(StartPoint) < 1e-9;
    }

    internal class FakeContour : IContour
    {
        private readonly IFace face;
        internal readonly List<ICoEdge> CoEdges = new List<ICoEdge>();
        internal FakeContour(IFace face, bool isOuter) { this.face = face; IsOuter = isOuter; }
        public bool IsOuter { get; }
        public int EdgeCount => CoEdges.Count;
        /// <summary>
        /// Returns the start point of each co-edge, wrapped in a new vertex each time.
        /// </summary>
        public IEnumerable<IVertex> GetVertices() => CoEdges.Select(c => new FakeVertex(c.StartPoint));
        public IEnumerable<IEdge> GetEdges() => CoEdges.Select(c => c.GetEdge());
        public IEnumerable<ICoEdge> GetCoEdges() => CoEdges;
        public IFace GetFace() => face;
    }

    /// <summary>
    /// The U and V ranges are fixed at 0 to 1, and subclasses ignore U and V in Evaluate.
    /// </summary>
    internal abstract class FakeFace : IFace
    {
        protected readonly FakeBody.FaceSpec Spec;
        internal readonly List<FakeContour> Contours = new List<FakeContour>();
        protected FakeFace(FakeBody.FaceSpec spec) { Spec = spec; }
        public double UMin => 0;
        public double UMax => 1;
        public double VMin => 0;
        public double VMax => 1;
        public abstract double Area { get; }
        public IEnumerable<IEdge> GetEdges() => Contours.SelectMany(c => c.GetEdges());
        public IEnumerable<IContour> GetContours() => Contours;
        public abstract (Point, Vector) Evaluate(double U, double V);
        public List<Point> IntersectLine(Point start, Point end) => throw new NotSupportedException();
    }

    internal class FakePlaneFace : FakeFace, IPlaneFace
    {
        internal FakePlaneFace(FakeBody.FaceSpec spec) : base(spec) { }
        public Point RootPoint => Spec.Loops[0].Points[0];
        public Vector Normal => Spec.Normal;
        public override double Area
        {
            get
            {
                // Sums the cross products of consecutive corners, projects the sum on the normal
                // and halves it. The absolute value makes the winding irrelevant. Example: the
                // square (0,0)-(2,0)-(2,2)-(0,2) at z 0 gives 0+4+4+0 = 8, so the area is 4.
                double Polygon(List<Point> p) => Math.Abs(Enumerable.Range(0, p.Count)
                    .Aggregate(Vector.Zero, (acc, i) => acc.Add(p[i].ToVector().Cross(p[(i + 1) % p.Count].ToVector()))).Dot(Normal)) / 2;
                // Subtracts each hole from the outer area: πr² for circles and the same formula
                // for polygons. For example, a 100×50 face with a 10 mm hole gives 5000 − 78.54 =
                // 4921.46.
                return Polygon(Spec.Loops[0].Points) - Spec.Loops.Skip(1).Sum(l => l.IsCircle ? Math.PI * l.Radius * l.Radius : Polygon(l.Points));
            }
        }
        /// <summary>
        /// Returns the first corner and the normal for any U and V.
        /// </summary>
        public override (Point, Vector) Evaluate(double U, double V) => (RootPoint, Normal);
    }

    internal class FakeCylinderFace : FakeFace, ICylindricalFace
    {
        internal FakeCylinderFace(FakeBody.FaceSpec spec) : base(spec) { }
        public Point Origin => Spec.Loops[0].Center;
        public Vector Axis => Spec.Loops[0].Axis;
        public double Radius => Spec.Loops[0].Radius;
        /// <summary>
        /// 2πr times the distance between the two end centers. A 13 mm hole through a 4 mm wall
        /// gives 2π·6.5·4 ≈ 163.36.
        /// </summary>
        public override double Area => 2 * Math.PI * Radius * Spec.Loops[0].Center.DistanceTo(Spec.Loops[1].Center);
        /// <summary>
        /// Returns the origin and the normalized axis × X for any U and V. For axis Z that vector
        /// is Y.
        /// </summary>
        public override (Point, Vector) Evaluate(double U, double V) => (Origin, Axis.Cross(Vector.UnitX).Normalize());
    }
}
