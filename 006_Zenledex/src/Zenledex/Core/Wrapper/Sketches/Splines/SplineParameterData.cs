/*
 * Public wrapper over SolidWorks spline parameter data: dimension, order, periodicity, control
 * points and knots. SolidWorks holds the control points as one flat double array, and this class
 * turns it into one array per point of length Dimension and back, checking counts and lengths
 * before writing. Transform builds a new parameter set on the active document with the same
 * settings and transformed control points.
 */
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.ErrorHandling;
using System;
using System.Collections.Generic;
using System.Linq;
using SwSplineParamData = SolidWorks.Interop.sldworks.SplineParamData;

namespace Zenledex.Core.Wrapper.Sketches.Splines
{
    public class SplineParameterData : IWrapper, IHasConverter<SplineParameterData>
    {
        internal SwSplineParamData swSplineParameterData;

        object IWrapper.Data
        {
            get => swSplineParameterData;
            // Uses an as-cast, so assigning an object of another type stores null instead of
            // throwing as the other wrappers' casts do.
            set => swSplineParameterData = value as SwSplineParamData;
        }

        IConverter<SplineParameterData> IHasConverter<SplineParameterData>.GetConverter() => Converter;

        internal static IConverter<SplineParameterData> Converter { get; } = new WrapperConverter<SwSplineParamData, SplineParameterData>();

        public int ControlPointsCount
        {
            get => swSplineParameterData.ControlPointsCount;
            set => swSplineParameterData.ControlPointsCount = value;
        }

        public int KnotPointsCount => swSplineParameterData.KnotPointsCount;

        public int Dimension
        {
            get => swSplineParameterData.Dimension;
            // The value goes through Clamp(1, 4) before it reaches SolidWorks.
            set => swSplineParameterData.Dimension = value.Clamp(1, 4);
        }

        public int Order
        {
            get => swSplineParameterData.Order;
            set => swSplineParameterData.Order = value;
        }

        public bool Periodic
        {
            // SolidWorks keeps this flag as an int; only 1 reads as true, and writing maps true to
            // 1 and false to 0.
            get => swSplineParameterData.Periodic == 1 ? true : false;
            set => swSplineParameterData.Periodic = value ? 1 : 0;
        }

        public int SegmentCount => swSplineParameterData.SegmentCount;

        public List<double[]> GetControlPoints()
        {
            if (!swSplineParameterData.GetControlPoints(out object value))
            {
                throw new SolidworksException("Failed to get control point array from SolidWorks");
            }
            // The flat array is passed to Split with Dimension, and each resulting sequence
            // becomes one point array, the reverse of the flattening in SetControlPoints.
            return (value as double[]).Split(Dimension).Select((enumerable) => enumerable.ToArray()).ToList();
        }

        public double[] GetKnotPoints()
        {
            if (!swSplineParameterData.GetKnotPoints(out object arrayPtr))
            {
                throw new SolidworksException("Failed to get knot point array from SolidWorks");
            }
            return arrayPtr as double[];
        }

        public bool SetControlPoints(List<double[]> pointArrays)
        {
            if (pointArrays == null) throw new ArgumentNullException(nameof(pointArrays));
            // Both checks use this object's current ControlPointsCount and Dimension, so those
            // must be set before the points.
            if (pointArrays.Count != ControlPointsCount)
            {
                throw new ArgumentOutOfRangeException(nameof(pointArrays), "Number of arrays is not equal to the control point count of the spline");
            }
            // An empty list passes this check, because the fold starts at true.
            bool allLengthsAreValid = pointArrays.Aggregate(true, (acc, next) => acc && next.Length == Dimension);
            if (!allLengthsAreValid)
            {
                throw new ArgumentOutOfRangeException(nameof(pointArrays), "All arrays must be of length equal to the dimension of the spline");
            }
            // Points are flattened in list order, so [[1,2,3],[4,5,6]] becomes [1,2,3,4,5,6].
            double[] flatArray = pointArrays.SelectMany(array => array).ToArray();
            return swSplineParameterData.SetControlPoints(flatArray);
        }

        public bool SetKnotPoints(double[] knotPointArray)
        {
            if (knotPointArray == null) throw new ArgumentNullException(nameof(knotPointArray));
            // isProperRange becomes true when any value is below 0 or above 1, and that triggers
            // the exception; an empty array leaves it false and is passed on to SolidWorks.
            bool isProperRange = knotPointArray.Aggregate(false, (acc, next) => acc || next < 0 || next > 1);
            if (isProperRange)
            {
                throw new ArgumentOutOfRangeException(nameof(knotPointArray), "All values must be between 0 and 1");
            }
            return swSplineParameterData.SetKnotPoints(knotPointArray);
        }

        public SplineParameterData Transform(Matrix transform)
        {
            SplineParameterData newData = Solidworks.ActiveDoc.GetSketchManager().CreateSplineParameterData();
            // The settings are copied before SetControlPoints, because that method checks the
            // count and the lengths against newData's own ControlPointsCount and Dimension.
            newData.Dimension = Dimension;
            newData.Order = Order;
            newData.Periodic = Periodic;
            newData.ControlPointsCount = ControlPointsCount;
            List<double[]> oldControlPoints = GetControlPoints();
            List<double[]> newControlPoints = new List<double[]>();
            foreach (var points in oldControlPoints)
            {
                // Two-dimensional points get Z = 0 so they can be transformed as 3D points; the
                // transformed Z is then dropped, because newPoints has only two entries.
                Point point = new Point(points[0], points[1], 0);
                if (Dimension > 2) point.Z = points[2];
                point = point.Transform(transform);
                double[] newPoints = new double[Dimension];
                newPoints[0] = point.X;
                newPoints[1] = point.Y;
                if(Dimension > 2)
                {
                    newPoints[2] = point.Z;
                    if(Dimension > 3)
                    {
                        // The fourth component is copied unchanged, not transformed.
                        newPoints[3] = points[3];
                    }
                }
                newControlPoints.Add(newPoints);
            }
            newData.SetControlPoints(newControlPoints);
            // The knots are copied unchanged, and the results of both setters are not checked.
            newData.SetKnotPoints(GetKnotPoints());
            return newData;
        }
    }
}
