/*
 * Converts between the add-in's Matrix, Vector and Point types and the SolidWorks MathTransform,
 * MathVector and MathPoint objects. Conversions into SolidWorks types build a plain double array
 * and hand it to the running application's math utility. Conversions out of SolidWorks types read
 * the object's ArrayData.
 */
using System.Linq;

using Zenledex.Core.Numerics;

using SolidWorks.Interop.sldworks;

namespace Zenledex.Core.Wrapper
{
    public static class MathInterop
    {
        /// <summary>
        /// Each access asks Solidworks.SwApp for the math utility again; nothing is cached.
        /// </summary>
        internal static MathUtility MathUtil => Solidworks.SwApp.GetMathUtility();

        // Conversions

        public static Matrix ToMatrix(this MathTransform transform)
        {
            double[] data = transform.ArrayData;
            // Array indices 0–8 fill the first three entries of the first three argument groups,
            // and 13–15 end those groups. Indices 9–11 start the last group and index 12 is the
            // final argument.
            return new Matrix(
                data[0], data[1], data[2], data[13],
                data[3], data[4], data[5], data[14], 
                data[6], data[7], data[8], data[15], 
                data[9], data[10], data[11], data[12]);
        }

        public static MathTransform ToMathTransform(this Matrix matrix)
        {
            // The element order is the inverse of ToMatrix: M41–M44 go to indices 9–12, and M14,
            // M24, M34 go to 13–15, so a round trip keeps each element in place.
            double[] data = new double[]
            {
                matrix.M11, matrix.M12, matrix.M13,
                matrix.M21, matrix.M22, matrix.M23,
                matrix.M31, matrix.M32, matrix.M33,
                matrix.M41, matrix.M42, matrix.M43, matrix.M44,
                matrix.M14, matrix.M24, matrix.M34
            };
            return MathUtil.CreateTransform(data);
        }

        public static double[] ToArray(Vector vector)
        {
            double[] data = new double[3] { vector.X, vector.Y, vector.Z };
            return data;
        }

        public static double[] ToArray(Point point)
        {
            double[] data = new double[3] { point.X, point.Y, point.Z };
            return data;
        }

        public static Vector ToVector(this MathVector vector)
        {
            // Only the first three entries of ArrayData are read.
            double[] data = vector.ArrayData;
            return new Vector(data[0], data[1], data[2]);
        }

        public static Point ToPoint(this MathPoint point)
        {
            double[] data = point.ArrayData;
            return new Point(data[0], data[1], data[2]);
        }

        public static MathVector ToMathVector(this Vector vector)
        {
            return MathUtil.CreateVector(MathInterop.ToArray(vector));
        }

        public static MathPoint ToMathPoint(this Point point)
        {
            return MathUtil.CreatePoint(MathInterop.ToArray(point));
        }
    }
}
