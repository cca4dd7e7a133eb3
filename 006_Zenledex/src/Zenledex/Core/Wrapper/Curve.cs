/*
 * Wraps a native SolidWorks curve and turns its flat double arrays into Point, Vector and tuple
 * results: circle, ellipse and line queries read fixed index layouts, and evaluation goes through
 * Evaluate2. CurveBounds reads the parameter range from GetEndParams. Intersecting two trimmed
 * curves uses it to find their end points, and IsEqual uses it after a type check and before
 * comparing sampled positions. Methods that return curves wrap the native result through a
 * converter. ApplyTransform changes the wrapped curve in place, while ApplyTransformImmutable
 * works on a copy.
 */
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Sketches;
using Zenledex.Core.Wrapper.Sketches.Splines;
using System;
using System.Collections.Generic;

namespace Zenledex.Core.Wrapper
{
    public class Curve : IWrapper, IHasConverter<Curve>
    {
        /// <summary>
        /// Every member reads this native object; setting IWrapper.Data to anything that is not a
        /// native Curve throws InvalidCastException from the cast.
        /// </summary>
        internal SolidWorks.Interop.sldworks.Curve curve;

        object IWrapper.Data { get => this.curve; set => this.curve = (SolidWorks.Interop.sldworks.Curve)value; }

        public bool IsLine => curve.IsLine();

        public bool IsCircle => curve.IsCircle();

        public bool IsEllipse => curve.IsEllipse();

        public bool IsBSpline => curve.IsBcurve();

        public bool IsTrimmed => curve.IsTrimmedCurve();

        internal static IConverter<Curve> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.Curve, Curve>();

        IConverter<Curve> IHasConverter<Curve>.GetConverter()
        {
            return Converter;
        }

        /// <summary>
        /// Passes the two points as raw coordinates, and the native result is wrapped as a
        /// TrimmedCurve rather than a plain Curve.
        /// </summary>
        public TrimmedCurve TrimmCurve(Point startPoint, Point endPoint)
        {
            var swCurve = curve.CreateTrimmedCurve2(startPoint.X, startPoint.Y, startPoint.Z, endPoint.X, endPoint.Y, endPoint.Z);
            return TrimmedCurve.Converter.Convert(swCurve);
        }
        public Curve ReverseCurve()
        {
            return Converter.Convert(curve.ReverseCurve());
        }

        public void ApplyTransform(Matrix transform)
        {
            curve.ApplyTransform(MathInterop.ToMathTransform(transform));
        }
        /// <summary>
        /// Copies first so that the in-place ApplyTransform changes only the copy and leaves this
        /// curve as it was.
        /// </summary>
        public Curve ApplyTransformImmutable(Matrix transform)
        {
            var applied = Copy();
            applied.ApplyTransform(transform);
            return applied;
        }

        public Curve Copy()
        {
            return Converter.Convert(curve.Copy());
        }
        public Curve GetBaseCurve()
        {
            return Converter.Convert(curve.GetBaseCurve());
        }
        public (Point center, Vector normal, double radius) GetCircleParams()
        {
            // The native array holds the center at indices 0 to 2, the normal at 3 to 5 and the
            // radius at 6.
            double[] pointVecRad = curve.CircleParams;
            Point center = new Point(pointVecRad[0], pointVecRad[1], pointVecRad[2]);
            Vector normal = new Vector(pointVecRad[3], pointVecRad[4], pointVecRad[5]);
            double radius = pointVecRad[6];
            return (center, normal, radius);
        }
        public (Point center, double majorRadius, Vector majorAxis, double minorRadius, Vector minorAxis) GetEllipseParams()
        {
            // Eleven values: center 0 to 2, major radius 3, major axis 4 to 6, minor radius 7,
            // minor axis 8 to 10.
            double[] ellipseParams = curve.GetEllipseParams();
            Point center = new Point(ellipseParams[0], ellipseParams[1], ellipseParams[2]);
            double majorRadius = ellipseParams[3];
            var majorAxis = new Vector(ellipseParams[4], ellipseParams[5], ellipseParams[6]);
            double minorRadius = ellipseParams[7];
            var minorAxis = new Vector(ellipseParams[8], ellipseParams[9], ellipseParams[10]);
            return (center, majorRadius, majorAxis, minorRadius, minorAxis);
        }
        public (Point startPoint, Vector direction) GetLineParams()
        {
            double[] pointVec = curve.LineParams;
            Point point = new Point(pointVec[0], pointVec[1], pointVec[2]);
            Vector vector = new Vector(pointVec[3], pointVec[4], pointVec[5]);
            return (point, vector);
        }
        /// <summary>
        /// Checks run in a fixed order and the first match wins; a curve that answers none of the
        /// four tests is reported as Foreign.
        /// </summary>
        public CurveType GetCurveType()
        {
            if (IsLine)
            {
                return CurveType.Line;
            }
            if (IsCircle)
            {
                return CurveType.Circle;
            }
            if (IsEllipse)
            {
                return CurveType.Ellipse;
            }
            if (IsBSpline)
            {
                return CurveType.BSpline;
            }
            return CurveType.Foreign;
        }

        public Point EvaluatePosition(double uParameter)
        {
            // Asking for zero derivatives, so only the position in the first three values is used.
            double[] posTan = curve.Evaluate2(uParameter, 0);
            return new Point(posTan[0], posTan[1], posTan[2]);
        }
        public Vector EvaluateTangent(double uParameter)
        {
            double[] posTan = curve.Evaluate2(uParameter, 1);
            // With fewer than six values there is no tangent to read, and Vector.Zero is returned
            // instead of indexing past the end.
            if (posTan.Length < 6)
            {
                return Vector.Zero;
            }
            return new Vector(posTan[3], posTan[4], posTan[5]);
        }
        public Point Evaluate(double uParameter, out Vector tangent)
        {
            // One native call supplies both the position and the tangent, with the same
            // Vector.Zero fallback as EvaluateTangent.
            double[] posTan = curve.Evaluate2(uParameter, 1);
            if (posTan.Length < 6)
            {
                tangent = Vector.Zero;
            }
            else
            {
                tangent = new Vector(posTan[3], posTan[4], posTan[5]);
            }
            return new Point(posTan[0], posTan[1], posTan[2]);
        }
        public double ReverseEvaluate(Point position)
        {
            return curve.ReverseEvaluate(position.X, position.Y, position.Z);
        }
        public double GetLength(double startParameter, double endParameter)
        {
            double length = 0;
            // Parameters closer than 1e-6 count as a zero-length span and skip the native call;
            // for example 0.5 and 0.5000005 give 0.
            if (!(Math.Abs(startParameter - endParameter) < 1e-06))
            {
                length = curve.GetLength3(startParameter, endParameter);
            }
            return length;
        }

        public List<Point> IntersectCurve(Curve otherCurve, Point thisStart, Point thisEnd, Point otherStart, Point otherEnd)
        {
            object swIntersections = curve.IntersectCurve(otherCurve.curve,
                thisStart.ToArray(), thisEnd.ToArray(),
                otherStart.ToArray(), otherEnd.ToArray());
            // The native call returns DBNull when there is no result, which becomes an empty array
            // and so an empty list.
            double[] intersects = swIntersections != DBNull.Value ? (double[])swIntersections : Array.Empty<double>();

            var curveIntersections = new List<Point>();
            // Each intersection takes four doubles, and only the first three are used as x, y and
            // z; eight values give two points.
            for (int i = 0; i < intersects.Length; i += 4)
            {
                curveIntersections.Add(new Point(intersects[i], intersects[i + 1], intersects[i + 2]));
            }
            return curveIntersections;
        }
        public List<Point> IntersectCurve(Curve otherCurve)
        {
            // The bounds of an untrimmed curve do not give usable end points, so both curves must
            // be trimmed or this throws.
            if (!IsTrimmed || !otherCurve.IsTrimmed)
                throw new InvalidOperationException("Curves must be trimmed");

            var thisBounds = GetBounds();
            var otherBounds = otherCurve.GetBounds();
            return IntersectCurve(otherCurve,
                EvaluatePosition(thisBounds.UMin), EvaluatePosition(thisBounds.UMax),
                otherCurve.EvaluatePosition(otherBounds.UMin), otherCurve.EvaluatePosition(otherBounds.UMax));
        }

        public Point GetClosestPointOnCurve(Point point, out double parameter)
        {
            // Indices 0 to 2 hold the closest point and index 3 its curve parameter.
            var pointParamData = (double[])curve.GetClosestPointOn(point.X, point.Y, point.Z);
            parameter = pointParamData[3];
            return new Point(pointParamData[0], pointParamData[1], pointParamData[2]);
        }
        public SplineParameterData GetBCurveParams(bool cubicParameters, bool nonRational, bool forceNonPeriodic, bool closed)
        {
            return SplineParameterData.Converter.Convert(curve.GetBCurveParams5(cubicParameters, nonRational, forceNonPeriodic, closed));
        }
        public SplineParameterData GetPCurveParams()
        {
            return SplineParameterData.Converter.Convert(curve.GetPCurveParams2());
        }

        /// <summary>
        /// Rough comparison of this curve with the other curve.
        /// </summary>
        /// <param name="resolution">Higher resolution also means longer execution time. Default value is 2.</param>
        public bool IsEqual(Curve otherCurve, int resolution = 2)
        {
            var thisType = GetCurveType();
            var otherType = otherCurve.GetCurveType();
            if (thisType != otherType)
                return false;

            var bounds = GetBounds();
            var otherBounds = otherCurve.GetBounds();
            if (!bounds.EqualsRoughly(otherBounds))
                return false;

            // Samples resolution + 1 evenly spaced parameters; bounds 0 to 1 with resolution 2
            // give 0, 0.5 and 1. Both curves are evaluated at the same parameters, so equal shapes
            // with different parametrizations compare as unequal.
            double uInterval = bounds.UInterval(resolution);

            // compare positions at different parameters
            for (int i = 0; i <= resolution; i++)
            {
                double uParam = bounds.UMin + i * uInterval;

                var point = EvaluatePosition(uParam);
                var otherPoint = otherCurve.EvaluatePosition(uParam);
                if (!CoreMath.EqualsRoughly(point, otherPoint))
                    return false;
            }
            return true;
        }
        public CurveBounds GetBounds()
        {
            return new CurveBounds(this);
        }

        /// <summary>
        /// Holds the parameter range of a curve; both constructors fill every field or throw.
        /// </summary>
        public readonly struct CurveBounds
        {
            public readonly double UMin;
            public readonly double UMax;
            public readonly bool IsClosed;
            public readonly bool IsPeriodic;
            public CurveBounds(Curve curve)
            {
                // The out arguments write straight into the readonly fields; a false return from
                // the native call throws rather than leaving default values.
                if (!curve.curve.GetEndParams(out this.UMin, out this.UMax, out this.IsClosed, out this.IsPeriodic))
                    throw new InvalidOperationException("Could not get bounds: Operation failed");
            }

            /// <summary>
            /// Runs the full-curve constructor first, then narrows UMin and UMax to the parameters
            /// of the segment's end points; IsClosed and IsPeriodic still describe the whole curve.
            /// </summary>
            public CurveBounds(Curve curve, SketchSegment segment) : this(curve)
            {
                var (start, end) = segment.GetPoints();
                this.UMin = curve.curve.ReverseEvaluate(start.X, start.Y, start.Z);
                this.UMax = curve.curve.ReverseEvaluate(end.X, end.Y, end.Z);
            }

            /// <summary>
            /// Step between samples, for example UMin 0, UMax 2 and resolution 4 give 0.5.
            /// </summary>
            public double UInterval(int resolution) => (this.UMax - this.UMin) / resolution;
            /// <summary>
            /// Only UMin and UMax are compared, each within 1e-6; IsClosed and IsPeriodic are
            /// ignored.
            /// </summary>
            public bool EqualsRoughly(CurveBounds otherBounds)
            {
                static bool DifferenceLowerThanDelta(double value, double otherValue) => Math.Abs(value - otherValue) < 1e-06;
                bool equals = true;
                return equals &
                    DifferenceLowerThanDelta(this.UMin, otherBounds.UMin) &
                    DifferenceLowerThanDelta(this.UMax, otherBounds.UMax);
            }
        }
    }
}
