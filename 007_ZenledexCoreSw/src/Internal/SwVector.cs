using SolidWorks.Interop.sldworks;
using Zenledex.Core.Numerics;

namespace Zenledex.Core.Sw.Internal
{
    /// <summary>
    /// Converts a <see cref="Numerics.Vector"/> to the API's math vector.
    /// </summary>
    internal class SwVector
    {
        internal SwVector(Vector vector)
        {
            Vector = vector;
        }

        internal Vector Vector { get; }

        internal MathVector GetApiVector(MathUtility mathUtility) => mathUtility.CreateVector(Vector.ToArray());
    }
}
