/*
 * Builds geometry through the SolidWorks modeler, taken from the running application, and wraps
 * each result. Box, cylinder and cone solids come from single modeler calls. The two-corner box is
 * built in steps: four trimmed lines form a rectangle, the rectangle trims a planar sheet, and the
 * sheet is extruded. Line, arc and ellipse helpers return curves, which are trimmed between given
 * points. Sheets can also be sewn into bodies, and a failure code is raised as an exception.
 */
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.Core.Wrapper
{
    public static class Modeler
    {
        /// <summary>
        /// This is fetched from the application on every access rather than cached.
        /// </summary>
        internal static SolidWorks.Interop.sldworks.Modeler SwModeler => Solidworks.SwApp.GetModeler();

        public static Body CreateBox(double width, double height, double depth)
        {
            /*
              faceCenter = 0 0 0
              extrude axis = 0 0 1
              dim1 = width. Dimension of box with along x
              dim2 = height. Dimension of box with along y
              dim3 = depth. Dimension of box with along z
            */
            double[] box = { 0, 0, 0, 0, 0, 1, width, height, depth };

            Body2 swbody = SwModeler.CreateBodyFromBox3(box);

            return Body.Converter.Convert(swbody);
        }

        public static Body CreateBox(Point corner1, Point corner2)
        {
            // All four corners lie at corner1.Z and run c1, c2, c3, c4 around the rectangle, so
            // the last line closes the loop. For example, corners (0,0,0) and (2,3,5) give (0,0),
            // (2,0), (2,3) and (0,3) at Z 0.
            var c1 = new Point(corner1.X, corner1.Y, corner1.Z);
            var c2 = new Point(corner2.X, corner1.Y, corner1.Z);
            var c3 = new Point(corner2.X, corner2.Y, corner1.Z);
            var c4 = new Point(corner1.X, corner2.Y, corner1.Z);

            var polygon = new List<TrimmedCurve>
            {
                CreateTrimmedLine(c1, c2),
                CreateTrimmedLine(c2, c3),
                CreateTrimmedLine(c3, c4),
                CreateTrimmedLine(c4, c1)
            };

            // The surface is built at the same corner1.Z as the corners, so the rectangle loop
            // lies on it.
            var surface = CreateXYSurface(corner1.Z);
            var trimmedSheet = surface.CreateTrimmedSheet(true, new[] { polygon });

            // Depth is the absolute Z difference; for example, corner Z values 5 and 2 give 3. The
            // extrusion direction is fixed to +Z.
            double depth = corner2.Z - corner1.Z;
            if (depth < 0) { depth *= -1; }
            
            var body = CreateExtrudedBody(trimmedSheet, Vector.UnitZ, depth);
            return body;
        }

        public static Curve CreateLine(Point point, Vector direction)
        {
            SolidWorks.Interop.sldworks.Curve curve = SwModeler.CreateLine(point.ToArray(), direction.ToArray());
            return Curve.Converter.Convert(curve);
        }
        public static TrimmedCurve CreateTrimmedLine(Point start, Point end)
        {
            // The direction is end minus start and is not normalized. For example, start (1,1,0)
            // and end (4,1,0) give (3,0,0), and the line through start is then trimmed to the
            // segment between the points.
            var direction = end - start;
            var curve = CreateLine(start, direction);
            var trimmedCurve = curve.TrimmCurve(start, end);

            return trimmedCurve;
        }

        public static Surface CreatePlanarSurface(Point point, Vector normal, Vector xAxis)
        {
            // This is checked before calling the modeler, so a non-perpendicular pair fails here
            // with InvalidOperationException.
            if (!normal.PerpendicularTo(xAxis))
            {
                throw new System.InvalidOperationException("Given normal and xAxis are not perpendicular!");
            }

            SolidWorks.Interop.sldworks.Surface swsurface = SwModeler.CreatePlanarSurface2(point.ToArray(), normal.ToArray(), xAxis.ToArray());
            return Surface.Convert(swsurface);
        }

        public static Surface CreateXYSurface(double z=0)
        {
            return CreatePlanarSurface(new Point(0, 0, z), Vector.UnitZ, Vector.UnitX);
        }

        public static Body CreateBodyFromCyl(Point faceCenter, Vector extrudeAxis, double radius, double height)
        {
            /*  
                middleOfFace,           position[0..2]
                extrudeAxis,            direction[3..5]
                radius,                 radius[6]
                height                  height[7]
            */
            Body2 swBody = SwModeler.CreateBodyFromCyl(new[] { faceCenter.X, faceCenter.Y, faceCenter.Z, 
                extrudeAxis.X, extrudeAxis.Y, extrudeAxis.Z, 
                radius, 
                height});
            return Body.Converter.Convert(swBody);
        }
        /// <summary>
        /// Same layout as the cylinder, with the second radius placed before height, so the array
        /// holds nine values.
        /// </summary>
        public static Body CreateBodyFromCone(Point faceCenter, Vector extrudeAxis, double baseRadius, double topRadius, double height)
        {
            /*  
                middleOfFace,           position[0..2]
                extrudeAxis,            direction[3..5]
                baseRadius,             radius1[6]
                topRadius               radius2[7]
                height                  height[8]
            */
            Body2 swBody = SwModeler.CreateBodyFromCone(new[] { faceCenter.X, faceCenter.Y, faceCenter.Z,
                extrudeAxis.X, extrudeAxis.Y, extrudeAxis.Z,
                baseRadius, topRadius,
                height});
            return Body.Converter.Convert(swBody);
        }

        /// <summary>
        /// The parameter order differs from the modeler's, which takes both radii before both axes.
        /// The resulting ellipse is then trimmed between startPoint and endPoint.
        /// </summary>
        public static TrimmedCurve CreateTrimmedEllipse(Point center, Vector majorAxis, double majorRadius, Vector minorAxis, double minorRadius, Point startPoint, Point endPoint)
        {
            /*
                center,                 Ellipse[0..2]
                majorRadius,            radius1[3]
                minorRadius,            radius2[4]
                majorAxis,              normalizedX[5..7]
                minorAxis,              normalizedY[8..10]
             */
            SolidWorks.Interop.sldworks.Curve curve = SwModeler.CreateEllipse(center.ToArray(), majorRadius, minorRadius,majorAxis.ToArray(), minorAxis.ToArray());


            var trimmedCurve = Curve.Converter.Convert(curve).TrimmCurve(startPoint, endPoint);
            return trimmedCurve;
        }
        public static Curve CreateArc(Point center, Vector axis, double radius, Point startPoint, Point endPoint)
        {
            SolidWorks.Interop.sldworks.Curve swCurve = SwModeler.CreateArc(center.ToArray(), axis.ToArray(), radius, startPoint.ToArray(), endPoint.ToArray());
            return Curve.Converter.Convert(swCurve);
        }
        public static TrimmedCurve CreateTrimmedArc(Point center, Vector axis, double radius, Point startPoint, Point endPoint)
        {
            return CreateArc(center, axis, radius, startPoint, endPoint).TrimmCurve(startPoint, endPoint);
        }
        public static TrimmedCurve CreateTrimmedCircle(Point center, double radius)
        {
            // Start and end are the same point on +X from the centre, about the +Z axis. For
            // example, centre (1,2,3) with radius 4 gives (5,2,3).
            var point = new Point(center.X + radius, center.Y, center.Z);
            return CreateArc(center, Vector.UnitZ, radius, point, point).TrimmCurve(point, point);
        }
        public static TrimmedCurve CreateTrimmedCircle(Point center, Vector axis, double radius)
        {
            // The helper is the axis crossed with +X and sets where the start point lies. When the
            // axis is nearly parallel to X, the squared length drops under 1e-6 (length under
            // 0.001), so +Y is used instead. For example, axis +Z gives +Y, putting the start at
            // centre plus radius along Y.
            var helper = axis.Cross(Vector.UnitX);
            helper = helper.LengthSquared() < 1e-6 ? Vector.UnitY : helper.Normalize();
            Point p1 = center.Add(helper.Scale(radius));
            return CreateArc(center, axis, radius, p1, p1).TrimmCurve(p1, p1);
        }


        public static Body CreateExtrudedBody(Body sheetBody, Vector direction, double thickness)
        {
            var swbody = SwModeler.CreateExtrudedBody(sheetBody.SwBody, direction.ToMathVector(), thickness);
            return Body.Converter.Convert(swbody);
        }
        public static IEnumerable<Body> CreateBodiesFromSheets(IEnumerable<Body> sheets, swSheetSewingOption_e options, double tolerance)
        {
            int nErr = 0;

            // All sheets are sewn in one modeler call. A nonzero error code throws LoggedException
            // carrying the code, options and tolerance.
            object[] swXBods = SwModeler.CreateBodiesFromSheets2(sheets.Select(sheet => sheet.SwBody).ToArray(), (int)options, tolerance, ref nErr);
            if (nErr != 0)
                throw new LoggedException(GenericErrorHandling.BuildExceptionMessage("Error sewing sheets.", ("Code", nErr), ("options", options), ("tolerance", tolerance)));

            // LINQ defers this conversion, so bodies are wrapped only when the returned sequence
            // is enumerated, and again on each enumeration.
            return swXBods.Select(SwConverter.Convert<Body>);
        }
    }
}
