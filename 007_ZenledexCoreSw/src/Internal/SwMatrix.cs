/*
 * Converts between a numerics Matrix and the host's MathTransform, whose ArrayData is a flat array
 * of 16 doubles; both directions use the same index mapping.
 */
using SolidWorks.Interop.sldworks;
using Zenledex.Core.Numerics;

namespace Zenledex.Core.Sw.Internal
{
    /// <summary>
    /// Converts between a <see cref="Numerics.Matrix"/> and the API's math transform.
    /// </summary>
    internal class SwMatrix
    {
        internal SwMatrix(MathTransform apiMatrix)
        {
            // ArrayData must hold at least 16 values; a shorter array throws
            // IndexOutOfRangeException.
            double[] data = apiMatrix.ArrayData;
            Matrix = new Matrix(
                data[0], data[1], data[2], data[13],
                data[3], data[4], data[5], data[14],
                data[6], data[7], data[8], data[15],
                data[9], data[10], data[11], data[12]);
        }

        internal SwMatrix(Matrix matrix)
        {
            Matrix = matrix;
        }

        internal Matrix Matrix { get; }

        internal MathTransform GetApiMatrix(MathUtility mathUtility)
        {
            // Layout: indexes 0–8 hold the upper-left 3x3 block row by row, 9–11 hold M41–M43, 12
            // holds M44, and 13–15 hold M14, M24 and M34, which the constructor reads back into
            // the fourth column.
            double[] data =
            {
                Matrix.M11, Matrix.M12, Matrix.M13,
                Matrix.M21, Matrix.M22, Matrix.M23,
                Matrix.M31, Matrix.M32, Matrix.M33,
                Matrix.M41, Matrix.M42, Matrix.M43, Matrix.M44,
                Matrix.M14, Matrix.M24, Matrix.M34
            };
            return mathUtility.CreateTransform(data);
        }
    }
}
