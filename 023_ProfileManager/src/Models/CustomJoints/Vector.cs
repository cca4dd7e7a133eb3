/*
 * Stored 3D vector with an ID. Equals compares components within a tolerance.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace ProfileManager.Models.CustomJoints
{
    [Table("CustomJoints_Vector")]
    public class Vector : IEquatable<Vector>
    {
        public int? ID { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public bool Equals(Vector other)
        {
            if (other == null) return false;
            // Null is false; X, Y and Z must each differ by under 1E-6, so (0,0,1) equals
            // (0,0,0.9999995). ID is ignored.
            return Math.Abs(X - other.X) < 1E-6 && Math.Abs(Y - other.Y) < 1E-6 && Math.Abs(Z - other.Z) < 1E-6;
        }
    }
}
