/*
 * Stored 3D point with an ID. Equals compares coordinates within a tolerance.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace ProfileManager.Models.CustomJoints
{
    [Table("CustomJoints_Point")]
    public class Point : IEquatable<Point>
    {
        public int? ID { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public bool Equals(Point other)
        {
            if (other == null) return false;
            // Null is false; X, Y and Z must each differ by under 1E-6, so (1,2,3) equals
            // (1,2,3.0000005). ID is ignored.
            return Math.Abs(X - other.X) < 1E-6 && Math.Abs(Y - other.Y) < 1E-6 && Math.Abs(Z - other.Z) < 1E-6;
        }
    }
}
