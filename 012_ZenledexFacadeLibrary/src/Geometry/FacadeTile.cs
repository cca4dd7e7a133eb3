/*
 * Models a rectangular facade tile lying in a plane, built either from a centre point or from two
 * opposite corners, plus height and width directions. Each constructor sets the direction vectors,
 * derives the unit normal ZDir as XDir cross YDir, puts Plane through the middle point and builds
 * a four-segment outline Polygon. The corner properties return stored corners when a constructor
 * kept them, and otherwise derive them from MiddlePoint, Height and Width. The cut lists start
 * empty and can be replaced only from within the assembly, except JointLineCuts, which is publicly
 * settable.
 */
using Zenledex.FacadeLibrary.Facade;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using static Zenledex.FacadeLibrary.Math.Intersection;
using Size = System.Windows.Size;
using Zenledex.Core.Numerics;

namespace Zenledex.FacadeLibrary.Geometry
{
    public class FacadeTile
    {
        public readonly Polygon Polygon;
        public readonly double Height;
        public readonly double Width;
        public Point MiddlePoint { get; private set; }

        public Point PlacementPoint
        {
            // Offsets from BottomLeft along XDir by half the Width, so the point is the middle of
            // the bottom edge.
            get { return BottomLeft + XDir * Width * 0.5; }
        }
        
        public Matrix Position
        {
            // Uses the tile axes as rotation and the placement point scaled by 0.001 as
            // translation; for example, a placement at (1500, 0, 3000) becomes (1.5, 0, 3).
            get { return new Matrix(XDir, YDir, ZDir, PlacementPoint.Scale(0.001)); }
        }
        
        private Point? bottomLeft;

        private Point? topRight;

        public Vector YDir { get; private set; }

        public Vector XDir { get; private set; }

        public Vector ZDir { get; private set; }

        public Point BottomLeft
        {
            get 
            {
                // Without a stored corner, this steps back half the height along YDir and half the
                // width along XDir from the middle. For example, middle (0,0,0), XDir (1,0,0),
                // YDir (0,1,0), width 4 and height 2 give (-2,-1,0), and PlacementPoint then gives
                // (0,-1,0).
                if(!bottomLeft.HasValue)
                {
                    return MiddlePoint - YDir * Height * 0.5 - XDir * 0.5 * Width;
                }

                return bottomLeft.Value;
            }
        }

        public Point TopRight
        {
            get
            {
                if(!topRight.HasValue)
                {
                    return MiddlePoint + YDir * Height * 0.5 + XDir * 0.5 * Width;
                }

                return topRight.Value;
            }
        }

        public Polygon CutWithContour { get; internal set; }

        public Plane Plane { get; private set; }

        public List<LineSegment> Cuts { get; internal set; } = new List<LineSegment>();

        public List<(LineSegment, Vector)> JointLineCuts { get; set; } = new List<(LineSegment, Vector)>();

        public List<Polygon> CutPolygons { get; internal set; } = new List<Polygon>();

        public FacadeTile(Point middlePoint, Vector yDir, Vector xDir, double height, double width)
        {
            MiddlePoint = middlePoint;
            Height = height;
            Width = width;
            YDir = yDir;
            XDir = xDir;
            // ZDir is normalized, but XDir and YDir are used as given, so their lengths scale
            // every Height and Width step in the corner arithmetic.
            ZDir = XDir.Cross(YDir);

            ZDir = ZDir.Normalize();
            Plane = new Plane(MiddlePoint, ZDir); 


            // The outline runs top-left, top-right, bottom-right, bottom-left and closes back to
            // top-left; with the example values above, the corners are (-2,1), (2,1), (2,-1) and
            // (-2,-1).
            Polygon = new Polygon(new List<LineSegment>
            {
                new LineSegment(middlePoint + YDir * Height * 0.5 - XDir * Width * 0.5, middlePoint + YDir * Height * 0.5 + XDir * Width * 0.5),
                new LineSegment(middlePoint + YDir * Height * 0.5 + XDir * Width * 0.5, middlePoint  - YDir * Height * 0.5 + XDir * Width * 0.5),
                new LineSegment(middlePoint - YDir * Height * 0.5 + XDir * Width * 0.5, middlePoint - YDir * Height * 0.5 - XDir * Width * 0.5),
                new LineSegment(middlePoint - YDir * Height * 0.5 - XDir * Width * 0.5, middlePoint + YDir * Height * 0.5 - XDir * Width * 0.5)
            });

        }

        public FacadeTile(Point bottomleft, Point TopRight, Vector yDir, Vector xDir, double height, double width)
        {
            // The middle is the plain average of the two given corners, taken before any
            // projection.
            MiddlePoint = bottomleft.Add(TopRight.ToVector()).Scale(0.5);
            Height = height;
            Width = width;
            YDir = yDir;
            XDir = xDir;
            ZDir = XDir.Cross(YDir);
            ZDir = ZDir.Normalize();
            Plane = new Plane(MiddlePoint, ZDir);
            // The bottom-left corner is stored after projecting it onto the tile plane.
            bottomLeft = Plane.ProjectPointOntoPlane(bottomleft);
            // This assigns to the TopRight parameter, which hides the property, so the topRight
            // field stays unset and the TopRight property is derived from MiddlePoint; only the
            // outline below sees the projected value.
            TopRight = Plane.ProjectPointOntoPlane(TopRight); 
            
            // The outline uses the unprojected bottomleft argument and the projected TopRight,
            // stepping by Height along YDir; the width argument is stored but not used for the
            // corners.
            Polygon = new Polygon(new List<LineSegment>
            {
                new LineSegment(bottomleft, bottomleft + YDir * Height),
                new LineSegment(bottomleft + YDir * Height, TopRight),
                new LineSegment(TopRight, TopRight  - YDir * Height),
                new LineSegment(TopRight - YDir * Height, bottomleft)
            });

        }
        
        public FacadeTile(Point BottomLeft, Point TopRight, Vector heightdir, Vector widthdir)
        {
            // Both corners are stored as given, so BottomLeft and TopRight return them unchanged
            // rather than deriving them.
            bottomLeft = BottomLeft;
            topRight = TopRight;
            MiddlePoint = (BottomLeft.ToVector() + TopRight) * 0.5;
            YDir = heightdir.Normalize();
            XDir = widthdir.Normalize();
            ZDir = XDir.Cross(YDir);
            ZDir = ZDir.Normalize();
            Plane = new Plane(MiddlePoint, ZDir);

            // Height and width are measured from the corners along the normalized directions
            // instead of being passed in.
            Height = BottomLeft.DistanceInDirection(TopRight, YDir);
            Width = BottomLeft.DistanceInDirection(TopRight, XDir);

            // The outline is built around MiddlePoint from the measured sizes, in the same corner
            // order as the first constructor.
            Polygon = new Polygon(new List<LineSegment>
            {
                new LineSegment(MiddlePoint + YDir * Height * 0.5 - XDir * Width * 0.5, MiddlePoint + YDir * Height * 0.5 + XDir * Width * 0.5),
                new LineSegment(MiddlePoint + YDir * Height * 0.5 + XDir * Width * 0.5, MiddlePoint  - YDir * Height * 0.5 + XDir * Width * 0.5),
                new LineSegment(MiddlePoint - YDir * Height * 0.5 + XDir * Width * 0.5, MiddlePoint - YDir * Height * 0.5 - XDir * Width * 0.5),
                new LineSegment(MiddlePoint - YDir * Height * 0.5 - XDir * Width * 0.5, MiddlePoint + YDir * Height * 0.5 - XDir * Width * 0.5)
            });

        }
    }
}
