/*
 * Criteria for a custom connection: the region, type, series and size of the end beam and the
 * cross beam, three angles and two side offsets. Equals decides whether two filters match,
 * comparing text without regard to case and numbers within a small tolerance. ID takes no part, so
 * two stored rows with different IDs can still be equal.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace ProfileManager.Models.CustomJoints
{
    [Table("CustomJoints_CustomConnectionFiler")]
    public class CustomConnectionFilter : IEquatable<CustomConnectionFilter>
    {
        public int? ID { get; set; }
        public string EndBeamRegion { get; set; }
        public string EndBeamType { get; set; }
        public string EndBeamSeries { get; set; }
        public string EndBeamSize { get; set; }
        public string CrossBeamRegion { get; set; }
        public string CrossBeamType { get; set; }
        public string CrossBeamSeries { get; set; }
        public string CrossBeamSize { get; set; }
        public double PolarAngle { get; set; }
        public double AzimuthAngle { get; set; }
        public double RotationAngle { get; set; }
        public double SideOffsetX { get; set; }
        public double SideOffsetY { get; set; }


        /// <summary>
        /// A null argument is false. The eight strings on this instance must not be null, because
        /// Equals is called on them; a null on the other side just compares unequal. Strings use
        /// ordinal comparison that ignores case, so "HEA" matches "hea". Each double must differ by
        /// less than 1E-6 in absolute terms: a PolarAngle of 30 matches 30.0000005 but not
        /// 30.00001.
        /// </summary>
        public bool Equals(CustomConnectionFilter other)
        {
            if (other == null) return false;

            return EndBeamRegion.Equals(other.EndBeamRegion, StringComparison.OrdinalIgnoreCase)
                && EndBeamType.Equals(other.EndBeamType, StringComparison.OrdinalIgnoreCase)
                && EndBeamSeries.Equals(other.EndBeamSeries, StringComparison.OrdinalIgnoreCase)
                && EndBeamSize.Equals(other.EndBeamSize, StringComparison.OrdinalIgnoreCase)

                && CrossBeamRegion.Equals(other.CrossBeamRegion, StringComparison.OrdinalIgnoreCase)
                && CrossBeamType.Equals(other.CrossBeamType, StringComparison.OrdinalIgnoreCase)
                && CrossBeamSeries.Equals(other.CrossBeamSeries, StringComparison.OrdinalIgnoreCase)
                && CrossBeamSize.Equals(other.CrossBeamSize, StringComparison.OrdinalIgnoreCase)

                && Math.Abs(PolarAngle - other.PolarAngle) < 1E-6
                && Math.Abs(AzimuthAngle - other.AzimuthAngle) < 1E-6
                && Math.Abs(RotationAngle - other.RotationAngle) < 1E-6
                && Math.Abs(SideOffsetX - other.SideOffsetX) < 1E-6
                && Math.Abs(SideOffsetY - other.SideOffsetY) < 1E-6;
        }
    }
}
