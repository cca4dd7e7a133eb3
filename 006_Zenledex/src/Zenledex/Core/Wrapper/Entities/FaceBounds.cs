namespace Zenledex.Core.Wrapper.Entities
{
    /// <summary>
    /// Represents parametric bounds of a face.
    /// </summary>
    public readonly struct FaceBounds
    {
        ///<summary>Parametric bounds in the U direction.</summary>
        public readonly double uMin;
        ///<summary>Parametric bounds in the U direction.</summary>
        public readonly double uMax;
        ///<summary>Parametric bounds in the V direction.</summary>
        public readonly double vMin;
        ///<summary>Parametric bounds in the V direction.</summary>
        public readonly double vMax;

        /// <summary>
        /// Initializes a new instance of the <see cref="FaceBounds" /> structure.
        /// </summary>
        /// <param name="uMin">Parametric min U value.</param>
        /// <param name="uMax">Parametric max U value.</param>
        /// <param name="vMin">Parametric min V value.</param>
        /// <param name="vMax">Parametric max V value.</param>
        public FaceBounds(double uMin, double uMax, double vMin, double vMax)
        {
            this.uMin = uMin;
            this.uMax = uMax;
            this.vMin = vMin;
            this.vMax = vMax;
        }

        /// <summary>
        /// Calculates parametric UV interval for given resolution.
        /// Example: interval in U direction = (uMax - uMin) / resolution.
        /// </summary>
        /// <param name="resolution">Resolution value.</param>
        public double UInterval(int resolution)
        {
            // The resolution is not checked here, so zero gives infinity or NaN; FaceParams
            // rejects values below 1 before calling. With uMin 0, uMax 1 and resolution 4 the
            // interval is 0.25.
            return (this.uMax - this.uMin) / resolution;
        }

        /// <summary>
        /// Calculates parametric UV interval for given resolution.
        /// Example: interval in V direction = (vMax - vMin) / resolution.
        /// </summary>
        /// <param name="resolution">Resolution value.</param>
        public double VInterval(int resolution)
        {
            // Same rule as UInterval; a reversed range (vMax below vMin) gives a negative
            // interval.
            return (this.vMax - this.vMin) / resolution;
        }

        /// <summary>
        /// Checks if given instance is equal to this one with some delta.
        /// </summary>
        /// <param name="otherBounds">Other instance.</param>
        public bool EqualsRoughly(FaceBounds otherBounds)
        {
            // Absolute tolerance on each bound, not scaled by the range size.
            const double delta = 1e-6;

            // Strict less-than, so a difference of exactly delta counts as unequal; any NaN bound
            // makes the comparison fail.
            bool DifferenceLowerThanDelta(double value, double otherValue) => System.Math.Abs(value - otherValue) < delta;

            bool result = true;
            // All four bounds must match; the first mismatch ends the check.
            return result
                && DifferenceLowerThanDelta(this.uMin, otherBounds.uMin)
                && DifferenceLowerThanDelta(this.uMax, otherBounds.uMax)
                && DifferenceLowerThanDelta(this.vMin, otherBounds.vMin)
                && DifferenceLowerThanDelta(this.vMax, otherBounds.vMax);
        }

    }
}
