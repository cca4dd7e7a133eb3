using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Sketches.Splines;
using Zenledex.Core.Numerics;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Wrapper.Entities;
using SketchSpline = Zenledex.Core.Wrapper.Sketches.Splines.SketchSpline;

namespace Zenledex.Core.Wrapper.Sketches
{
    /// <summary>
    /// Wraps the SolidWorks sketch manager; every member forwards to swSketchManager, so nothing
    /// works until the converter or IWrapper.Data has set that field.
    /// </summary>
    public sealed class SketchManager
        : IWrapper, IHasConverter<SketchManager>
    {
        public SketchManager() { }

        internal SolidWorks.Interop.sldworks.SketchManager swSketchManager;
        /// <summary>
        /// The cast throws InvalidCastException if anything other than a SolidWorks SketchManager
        /// is assigned.
        /// </summary>
        object IWrapper.Data { get => swSketchManager; set => swSketchManager = (SolidWorks.Interop.sldworks.SketchManager)value; }
        #region Converter
        internal static IConverter<SketchManager> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.SketchManager, SketchManager>();
        IConverter<SketchManager> IHasConverter<SketchManager>.GetConverter() => Converter;
        #endregion
        /// <summary>
        /// Converts whatever the API returns, so a missing active sketch is handed to the converter
        /// as null rather than caught here.
        /// </summary>
        public Sketch ActiveSketch => Sketch.Converter.Convert(swSketchManager.ActiveSketch);
        public bool AddToDB { get => swSketchManager.AddToDB; set => swSketchManager.AddToDB = value; }
        public bool AutoSolve { get => swSketchManager.AutoSolve; set => swSketchManager.AutoSolve = value; }

        /// <summary>
        /// Inserts a 2D Sketch
        /// </summary>
        /// <param name="UpdateEditRebuild">If true, rebuild the model</param>
        public void InsertSketch(bool UpdateEditRebuild)
        {
            swSketchManager.InsertSketch(UpdateEditRebuild);
        }


        public void Insert3DSketch(bool UpdateEditRebuild)
        {
            swSketchManager.Insert3DSketch(UpdateEditRebuild);
        }

        public SketchLine CreateLine(Point start, Point end)
        {
            // Both points are passed in full with Z, so the API receives three coordinates per
            // point even for a 2D sketch.
            return SketchLine.Converter.Convert(swSketchManager.CreateLine(start.X, start.Y, start.Z, end.X, end.Y, end.Z));
        }

        public SketchPoint CreatePoint(Point point)
        {
            return SketchPoint.Converter.Convert(swSketchManager.CreatePoint(point.X, point.Y, point.Z));
        }

        public object PerimeterCircle(double X1, double Y1, double X2, double Y2, double X3, double Y3)
        {
            return swSketchManager.PerimeterCircle(X1, Y1, X2, Y2, X3, Y3);
        }

        public SketchSegment CreateCircleByRadius(Point center, double radius)
        {
            return SketchSegment.Converter.Convert(swSketchManager.CreateCircleByRadius(center.X, center.Y, center.Z, radius));
        }

        public SketchSegment CreateTangentArc(Point firstPoint, Point secondPoint)
        {
            // The trailing 1 is a fixed arc type passed straight to the API; callers cannot choose
            // another.
            return SketchSegment.Converter.Convert(swSketchManager.CreateTangentArc(firstPoint.X, firstPoint.Y, firstPoint.Z, secondPoint.X, secondPoint.Y, secondPoint.Z, 1));
        }

        /// <summary>
        /// The default -1 makes a call with only three points ambiguous against the bool overload,
        /// so callers must name or type the direction argument.
        /// </summary>
        public SketchSegment CreateCenterArc(Point center, Point beginning, Point end, short direction = -1)
        {
            return SketchSegment.Converter.Convert(swSketchManager.CreateArc(center.X, center.Y, center.Z, beginning.X, beginning.Y, beginning.Z, end.X, end.Y, end.Z, direction));
        }

        public SketchSegment CreateCenterArc(Point center, Point beginning, Point end, bool direction = false)
        {
            // Maps true to 1 and false to -1, so the default false gives the same direction value
            // as the short overload's default of -1.
            short dir = direction ? (short)1 : (short)-1;
            return SketchSegment.Converter.Convert(swSketchManager.CreateArc(center.X, center.Y, center.Z, beginning.X, beginning.Y, beginning.Z, end.X, end.Y, end.Z, dir));
        }

        public SketchSegment Create3PointArc(Point start, Point end, Point onArc)
        {
            return SketchSegment.Converter.Convert(swSketchManager.Create3PointArc(start.X, start.Y, start.Z, end.X, end.Y, end.Z, onArc.X, onArc.Y, onArc.Z));
        }

        /// <summary>
        /// Flattens the points into one array of X, Y, Z triples; for example two points give six
        /// doubles.
        /// </summary>
        public SketchSegment CreateSpline(List<Point> points, List<Surface> surfaces, List<Vector> directions, bool simulateNaturalEnds)
        {
            List<double> data = new List<double>();
            foreach (Point p in points)
            {
                data.AddRange(new double[] { p.X, p.Y, p.Z });
            }
            // Null surface or direction lists reach the API as null arrays, while a null points
            // list throws before the call; the out value is discarded.
            return SketchSegment.Converter.Convert(swSketchManager.CreateSpline3(data.ToArray(), surfaces?.ToArray(), directions?.ToArray(), simulateNaturalEnds, out dynamic _));
        }

        public bool ReplaceEntity(bool convertToConstructionGeometry)
        {
            return swSketchManager.SketchReplace(convertToConstructionGeometry);
        }

        /// <summary>
        /// Acts on the active document instead of the document that owns this sketch manager, so
        /// the two must match for the move to apply here.
        /// </summary>
        public void MoveOrCopy(bool copy, int numberOfCopies, bool keepRelations, Point current, Point destination)
        {
            Solidworks.ActiveDoc.Extension.MoveOrCopy(copy, numberOfCopies, keepRelations, current.X, current.Y, current.Z, destination.X, destination.Y, destination.Z);
        }

        public SketchSpline[] CreateSplinesByParameterData(SplineParameterData parameterData)
        {
            // The API result is cast with as, so a return value that is not an object array
            // reaches the converter as null.
            return SketchSpline.Converter.Convert(swSketchManager.CreateSplinesByEqnParams2(parameterData.swSplineParameterData) as object[]).ToArray();
        }

        /// <summary>
        /// Opens a specific sketch for editing using the sketch's parent feature
        /// </summary>
        /// <param name="sketch"></param>
        public void EditSketch(Sketch sketch)
        {
            // Selecting the parent feature must come first because EditSketch opens whatever
            // sketch is currently selected.
            ModelDoc2 modelDoc = swSketchManager.Document;
            // SelectStrict(false) replaces the current selection so only this sketch's feature is
            // edited.
            sketch.ToFeature().SelectStrict(false);
            modelDoc.EditSketch();
        }

        public void FixSelectedSketchEntities()
        {
            ModelDoc2 modelDoc = swSketchManager.Document;
            // Adds a fixed constraint to whatever is selected in the active document, so the
            // entities must be selected there first; the local modelDoc is not used.
            Solidworks.ActiveDoc.modelDoc.SketchAddConstraints("sgFIXED");
        }

        /// <summary>
        /// Uses a 3D or face edge in a sketch
        /// </summary>
        /// <param name="chain">If true, use the entire edge chain of which the selected edge is a part</param>
        /// <param name="innerLoops">If true, include small inner loops of edges</param>
        /// <returns></returns>
        public bool SketchUseEdge(bool chain, bool innerLoops)
        {
            return swSketchManager.SketchUseEdge3(chain, innerLoops);
        }

        /// <summary>
        /// Inserts and offset of the active sketch
        /// </summary>
        /// <param name="size">Specify Offset Distance (>0)</param>
        /// <param name="bothDirs">If true, use both directions (with handeling of burst as far as it is possible)</param>
        /// <param name="chainSelect">
        /// If true, only works if size is definite (?).
        /// Offset segments to create an offset sketch with connected offset segments where the end points of the offset segments are joined to create a contiguous sketch 
        /// (e.g., sketch profile may not look exactly like initial profile). If false, offset segments may not connect.
        /// Always fails if there are more than two end points that need a join.
        /// </param>
        /// <param name="constructionGeom">Specifies how to offset the original segments affected by a chain offset. Only used if chainSelect = true</param>
        /// <returns></returns>
        public bool InsertOffset(double size, bool bothDirs, bool chainSelect, swSkOffsetMakeConstructionType_e constructionGeom)
        {
            // The fourth and sixth arguments are always 0 and false, so those API options cannot
            // be set through this wrapper.
            return swSketchManager.SketchOffset2(size, bothDirs, chainSelect, 0, (int)constructionGeom, false);
        }

        /// <summary>
        /// Creates a <see cref="SplineParameterData"/> object that can be used to specify additional parameters and options for splines
        /// </summary>
        /// <returns></returns>
        public SplineParameterData CreateSplineParameterData()
        {
            return SplineParameterData.Converter.Convert(swSketchManager.CreateSplineParamData());
        }

    }
}
