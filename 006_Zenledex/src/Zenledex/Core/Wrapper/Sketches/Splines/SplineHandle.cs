/*
 * Public wrapper over a SolidWorks spline handle that forwards each property and method to the
 * SwSplineHandle object, which the shared WrapperConverter stores through IWrapper.Data.
 * Curvature, tangent and position values are read from and written to SolidWorks on every access,
 * with nothing cached.
 */
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;
using SolidWorks.Interop.swconst;
using SwSplineHandle = SolidWorks.Interop.sldworks.SplineHandle;

namespace Zenledex.Core.Wrapper.Sketches.Splines
{
    public sealed class SplineHandle : IWrapper, IHasConverter<SplineHandle>
    {
        internal SwSplineHandle SwSplineHandle { get; set; }

        IConverter<SplineHandle> IHasConverter<SplineHandle>.GetConverter() => Converter;

        object IWrapper.Data { get => SwSplineHandle; set => SwSplineHandle = (SwSplineHandle)value; }

        internal static IConverter<SplineHandle> Converter { get; } = new WrapperConverter<SwSplineHandle, SplineHandle>();

        public double Curvature { get => SwSplineHandle.Curvature; set => SwSplineHandle.Curvature = value; }

        public bool CurvatureControlled { get => SwSplineHandle.CurvatureControlled; set => SwSplineHandle.CurvatureControlled = value; }

        public bool Editable { get => SwSplineHandle.Editable; set => SwSplineHandle.Editable = value; }

        public double Parameter => SwSplineHandle.Parameter;

        public double RadiusOfCurvature { get => SwSplineHandle.RadiusOfCurvature; set => SwSplineHandle.RadiusOfCurvature = value; }

        public int SplinePointNumber => SwSplineHandle.SplinePointNumber;

        public bool TangentDriving { get => SwSplineHandle.TangentDriving; set => SwSplineHandle.TangentDriving = value; }

        /// <summary>
        /// The direction enum is cast to int and used as the index into the handle's
        /// tangent-magnitude indexer.
        /// </summary>
        public double GetTangentMagnitude(swTangentMagnitudeDirection_e direction) => SwSplineHandle[(int)direction];

        /// <summary>
        /// Returns the value of the assignment expression, that is the value passed in, not a value
        /// read back from SolidWorks.
        /// </summary>
        public double SetTangentMagnitude(swTangentMagnitudeDirection_e direction, double value)
            => SwSplineHandle[(int)direction] = value;

        public double TangentPolarDirection { get => SwSplineHandle.TangentPolarDirection; set => SwSplineHandle.TangentPolarDirection = value; }

        public double TangentRadialDirection { get => SwSplineHandle.TangentRadialDirection; set => SwSplineHandle.TangentRadialDirection = value; }

        public Point Position
        {
            // A new Point is built from X, Y and Z on each read, so changing the returned Point
            // does not move the handle.
            get => new Point(SwSplineHandle.X, SwSplineHandle.Y, SwSplineHandle.Z);
            set
            {
                // The three coordinates are written as separate assignments, X first, then Y, then
                // Z.
                SwSplineHandle.X = value.X;
                SwSplineHandle.Y = value.Y;
                SwSplineHandle.Z = value.Z;
            }
        }

        public void Reset() => SwSplineHandle.Reset();

        public bool Select(bool append) => SwSplineHandle.Select(append);
    }
}
