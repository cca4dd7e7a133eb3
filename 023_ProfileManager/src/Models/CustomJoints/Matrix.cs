/*
 * Stored 4x4 matrix with one double for each row-column entry Mrc, plus an ID. Its properties are
 * declared in mixed order, but Equals checks all sixteen by name, so order has no effect on
 * comparison.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace ProfileManager.Models.CustomJoints
{
    [Table("CustomJoints_Matrix")]
    public class Matrix : IEquatable<Matrix>
    {
        public int? ID { get; set; }
        public double M11 { get; set; }
        public double M44 { get; set; }
        public double M43 { get; set; }
        public double M42 { get; set; }
        public double M41 { get; set; }

        public double M34 { get; set; }
        public double M33 { get; set; }
        public double M31 { get; set; }
        public double M32 { get; set; }

        public double M23 { get; set; }
        public double M22 { get; set; }
        public double M21 { get; set; }

        public double M14 { get; set; }
        public double M13 { get; set; }
        public double M12 { get; set; }
        public double M24 { get; set; }
        /// <summary>
        /// A null argument is false. Every entry must differ by less than 1E-6, so an identity
        /// matrix matches one whose M41 is 0.0000004 but not one whose M41 is 0.00001. ID is
        /// ignored.
        /// </summary>
        public bool Equals(Matrix other)
        {
            if (other == null) return false;

            return Math.Abs(M11 - other.M11) < 1E-6
                && Math.Abs(M12 - other.M12) < 1E-6
                && Math.Abs(M13 - other.M13) < 1E-6
                && Math.Abs(M14 - other.M14) < 1E-6

                && Math.Abs(M21 - other.M21) < 1E-6
                && Math.Abs(M22 - other.M22) < 1E-6
                && Math.Abs(M23 - other.M23) < 1E-6
                && Math.Abs(M24 - other.M24) < 1E-6

                && Math.Abs(M31 - other.M31) < 1E-6
                && Math.Abs(M32 - other.M32) < 1E-6
                && Math.Abs(M33 - other.M33) < 1E-6
                && Math.Abs(M34 - other.M34) < 1E-6

                && Math.Abs(M41 - other.M41) < 1E-6
                && Math.Abs(M42 - other.M42) < 1E-6
                && Math.Abs(M43 - other.M43) < 1E-6
                && Math.Abs(M44 - other.M44) < 1E-6;
        }
    }
}
