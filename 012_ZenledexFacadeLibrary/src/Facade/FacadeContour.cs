/*
 * Builds a planar facade contour from 3D edge segments and facade axes. The constructor derives
 * ZDir as the cross product of XDir and YDir, and builds a plane through the first segment's end
 * point, shifted ZOffset along ZDir. It projects every outer and inner segment onto that plane,
 * assembles the outer polygon, computes the bounding box, and turns the inner segments into
 * polygons until none are left. Other code reads the facade's height and width from BottomLeft and
 * TopRight measured along YDir and XDir.
 */
using Zenledex.Core.Numerics;
using Zenledex.FacadeLibrary.Facade.Interface;
using Zenledex.FacadeLibrary.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.FacadeLibrary.Facade
{
    public partial class FacadeContour
    {
        private readonly List<LineSegment> AllLines = new List<LineSegment>();
        public readonly List<Polygon> Innergeometry = new List<Polygon>();
        private readonly double PlaneHeight;
        private Polygon outline;

        public Point BottomLeft { get; private set; }
        public Point TopRight { get; private set; }
        public Vector YDir { get; private set; }
        public Vector XDir { get; private set; }
        public Vector ZDir { get; private set; }

        public Polygon BoundingBox { get; private set; }

        public double BoundingBoxHeight { get { return System.Math.Abs(BottomLeft.ToVector().Dot(YDir) - TopRight.ToVector().Dot(YDir)); } }

        public double BoundingBoxWidth { get { return System.Math.Abs(BottomLeft.ToVector().Dot(XDir) - TopRight.ToVector().Dot(XDir)); } }

        /// <summary>
        /// Assignments go through ProjectPointsOnPlane rather than storing the polygon directly, so
        /// the constructor and outside callers share that path.
        /// </summary>
        public Polygon Outline { get => outline; set => ProjectPointsOnPlane(value); }
        public double ZOffset { get; set; }

        public readonly Plane Plane;

        public List<IJointLine> JointLines { get; set; } = new List<IJointLine>();
        /// <summary>
        /// lines must hold at least one segment, because lines[0] is read before any check.
        /// </summary>
        public FacadeContour(List<LineSegment> lines, List<LineSegment> InnerEdges, Vector YDir, Vector XDir, double ZOffset, int startindex = 0)
        {
            this.ZOffset = ZOffset;
            this.YDir = YDir;
            this.XDir = XDir;
            this.ZDir = XDir.Cross(YDir);

            Plane = new Plane(lines[0].EndPoint + ZDir.Scale(ZOffset), ZDir);

            foreach (LineSegment l in lines)
            {
                AllLines.Add(new LineSegment(Plane.ProjectPointOntoPlane(l.StartPoint), Plane.ProjectPointOntoPlane(l.EndPoint)));
            }

            // The first projected end point's height along ZDir is added to ZOffset; since that
            // point lies on the plane, the result already includes the offset once.
            PlaneHeight = ZOffset + AllLines.FirstOrDefault().EndPoint.ToVector().Dot(ZDir);
            // AllLines is passed by ref, so the Polygon constructor can consume segments from the
            // shared list.
            Outline = new Polygon(ref AllLines, YDir, XDir, true, startindex);

            CalculateBoundingBox();

            List<LineSegment> InnerEdgesOnPlane = new List<LineSegment>();
            foreach (LineSegment L in InnerEdges)
            {
                InnerEdgesOnPlane.Add(new LineSegment(Plane.ProjectPointOntoPlane(L.StartPoint), Plane.ProjectPointOntoPlane(L.EndPoint)));
            }
            InnerEdges = InnerEdgesOnPlane;
            // The loop ends only if each Polygon construction takes segments out of the list
            // passed by ref; every pass yields one inner polygon.
            while (InnerEdges.Count > 0)
            {
                Innergeometry.Add(new Polygon(ref InnerEdges, YDir, XDir, true, 0));
            }
        }

        /// <summary>
        /// Returns P's component along YDir. For example, P = (0, 5, 2) with YDir = (0, 1, 0) gives
        /// 5.
        /// </summary>
        private double GetYCoordinate(Point P)
        {
            return P.ToVector().Dot(YDir);
        }
        private double GetYPosition(Point P)
        {
            return P.ToVector().Dot(YDir);
        }
        private double GetXCoordinate(Point P)
        {
            return P.ToVector().Dot(XDir);
        }
        private double GetXPosition(Point P)
        {
            return P.ToVector().Dot(XDir);
        }
    }
}
