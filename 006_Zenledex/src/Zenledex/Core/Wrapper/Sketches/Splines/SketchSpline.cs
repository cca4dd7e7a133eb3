/*
 * Public wrapper over a SolidWorks sketch spline that maps its display and style settings to
 * properties and forwards editing calls such as inserting points, moving control points and
 * setting equation parameters. Points and handles come back as SketchPoint and SplineHandle
 * wrappers through their converters, and equation data travels both ways through the nested
 * EquationParameters struct. Handle edits that need an open sketch are made inside an edit session
 * on the active document's sketch manager.
 */
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;
using SolidWorks.Interop.swconst;
using System;
using System.Linq;
using SwSplineSegment = SolidWorks.Interop.sldworks.SketchSpline;

namespace Zenledex.Core.Wrapper.Sketches.Splines
{
    public sealed class SketchSpline : IWrapper, IHasConverter<SketchSpline>
    {
        internal SwSplineSegment spline;

        object IWrapper.Data { get => spline; set => spline = (SwSplineSegment)value; }

        IConverter<SketchSpline> IHasConverter<SketchSpline>.GetConverter() => Converter;

        internal static IConverter<SketchSpline> Converter { get; } = new WrapperConverter<SwSplineSegment, SketchSpline>();

        /// <summary>
        /// The raw spline object goes to the SketchSegment converter; SetHandlesToTangentDriving
        /// uses the resulting segment to reach the owning sketch.
        /// </summary>
        public SketchSegment ToSketchSegment() => SketchSegment.Converter.Convert(spline);

        public static explicit operator SketchSegment(SketchSpline spline) => spline.ToSketchSegment();

        public int CurveDegree { get => spline.CurveDegree; set => spline.CurveDegree = value; }

        /// <summary>
        /// SolidWorks stores the curve type as an int, which this property casts to and from
        /// swStyleSplineCurveType_e without checking the value.
        /// </summary>
        public swStyleSplineCurveType_e CurveType { get => (swStyleSplineCurveType_e)spline.CurveType; set => spline.CurveType = (int)value; }

        public bool DisplayControlPolygon { get => spline.DisplayControlPolygon; set => spline.DisplayControlPolygon = value; }

        /// <summary>
        /// Exposed under a different name, but it reads and writes the spline's Proportional flag.
        /// </summary>
        public bool ResizeProportionally { get => spline.Proportional; set => spline.Proportional = value; }

        public bool ShowCurvatureCombs { get => spline.ShowCurvatureCombs; set => spline.ShowCurvatureCombs = value; }

        public bool ShowInflectionPoints { get => spline.ShowInflectionPoints; set => spline.ShowInflectionPoints = value; }

        public bool ShowMinimumRadius { get => spline.ShowMinimumRadius; set => spline.ShowMinimumRadius = value; }

        public bool ShowSplineHandles { get => spline.ShowSplineHandles; set => spline.ShowSplineHandles = value; }

        public bool IsStyleSpline => spline.IsStyleSpline;

        /// <summary>
        /// Each read calls GetPoints again, fetching the whole point list from SolidWorks; First
        /// and Last throw if that list is empty.
        /// </summary>
        public Point StartPoint => GetPoints().First().Position;

        public Point EndPoint => GetPoints().Last().Position;

        public int PointCount => spline.GetPointCount();

        public int HandleCount => spline.GetSplineHandleCount();

        public SplineHandle AddCurvatureControl(Point position)
            => SplineHandle.Converter.Convert(spline.AddCurvatureControl(position.X, position.Y, position.Z));

        public SplineHandle AddTangencyControl(Point position)
            => SplineHandle.Converter.Convert(spline.AddTangencyControl(position.X, position.Y, position.Z));

        public bool DeletePoint(SketchPoint splinePoint) => spline.DeletePoint(splinePoint.swSketchPoint);

        public EquationParameters GetEquationParameters()
        {
            // All eleven values come back as out parameters from one call and are packed into the
            // struct, whose constructor turns null expressions into empty strings.
            spline.GetEquationParameters2(out string xExpression, out string yExpression, out string zExpression, out double rangeStart, out double rangeEnd, out bool isAngleRange, out double rotationAngle, out double xOffset, out double yOffset, out bool lockStart, out bool lockEnd);
            return new EquationParameters(xExpression, yExpression, zExpression, rangeStart, rangeEnd, isAngleRange, rotationAngle, xOffset, yOffset, lockStart, lockEnd);
        }

        public SketchPoint[] GetPoints() => SketchPoint.Converter.Convert(spline.GetPoints2() as object[]).ToArray();

        /// <summary>
        /// Handles pass through the shared WrapperConverter: if the call does not return an
        /// object[], the converter receives null and returns null, and ToArray then throws
        /// ArgumentNullException; elements that are not SolidWorks spline handles are dropped.
        /// </summary>
        public SplineHandle[] GetSplineHandles() => SplineHandle.Converter.Convert(spline.GetSplineHandles() as object[]).ToArray();

        public bool InsertPoint(Point position) => spline.InsertPoint(position.X, position.Y, position.Z);

        public bool ModifyControlPoint(int index, Point newPosition)
        {
            // Indices below 1 are rejected here, so 1 is the lowest accepted index; the upper
            // bound is left to SolidWorks, whose result is returned.
            if (index < 1) throw new ArgumentOutOfRangeException(nameof(index), "Index is out of Range");
            return spline.ModifyControlPoint(index, newPosition.X, newPosition.Y, newPosition.Z);
        }

        public void RelaxSpline() => spline.RelaxSpline();

        public void ResetAllHandles() => spline.ResetAllHandles();

        /// <summary>
        /// The struct's fields are passed in the same order that GetEquationParameters reads them,
        /// so a value that is read, edited and written back keeps its other fields.
        /// </summary>
        public bool SetEquationParameters(EquationParameters parameters) => spline.SetEquationParameters2(
            parameters.XExpression,
            parameters.YExpression,
            parameters.ZExpression,
            parameters.RangeStart,
            parameters.RangeEnd,
            parameters.IsAngleRange,
            parameters.RotationAngle,
            parameters.XOffset,
            parameters.YOffset,
            parameters.LockStart,
            parameters.LockEnd);

        public void Simplify(double ToleranceInMeters) => spline.Simplify(ToleranceInMeters);

        public void SetHandlesToTangentDriving()
        {
            // Requires an active document; the sketch manager comes from that document, not from
            // the spline.
            SketchManager sketchManager = Solidworks.ActiveDoc.GetSketchManager();
            Sketch sketch = ToSketchSegment().GetSketch();
            // The handles are fetched and changed only after the spline's own sketch is opened for
            // editing, and InsertSketch(true) is called once after the loop, so all handles change
            // within one edit session.
            sketchManager.EditSketch(sketch);
            foreach (var splineHandle in GetSplineHandles()) splineHandle.TangentDriving = true;
            sketchManager.InsertSketch(true);
        }

        /// <summary>
        /// A default-constructed instance keeps null expressions; only the constructor replaces
        /// them with empty strings.
        /// </summary>
        public struct EquationParameters
        {
            public string XExpression { get; set; }

            public string YExpression { get; set; }

            public string ZExpression { get; set; }

            public double RangeStart { get; set; }

            public double RangeEnd { get; set; }

            public bool IsAngleRange { get; set; }

            public double RotationAngle { get; set; }

            public double XOffset { get; set; }

            public double YOffset { get; set; }

            public bool LockStart { get; set; }

            public bool LockEnd { get; set; }

            public EquationParameters(
                string xExpression,
                string yExpression,
                string zExpression,
                double rangeStart,
                double rangeEnd,
                bool isAngleRange,
                double rotationAngle,
                double xOffset,
                double yOffset,
                bool lockStart,
                bool lockEnd)
            {
                XExpression = xExpression ?? string.Empty;
                YExpression = yExpression ?? string.Empty;
                ZExpression = zExpression ?? string.Empty;
                RangeStart = rangeStart;
                RangeEnd = rangeEnd;
                IsAngleRange = isAngleRange;
                RotationAngle = rotationAngle;
                XOffset = xOffset;
                YOffset = yOffset;
                LockStart = lockStart;
                LockEnd = lockEnd;
            }
        }
    }
}
