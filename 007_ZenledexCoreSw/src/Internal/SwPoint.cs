using SolidWorks.Interop.sldworks;
using Zenledex.Core.Numerics;

namespace Zenledex.Core.Sw.Internal
{
    /// <summary>
    /// Converts the API's math point to a <see cref="Numerics.Point"/>.
    /// </summary>
    internal class SwPoint
    {
        internal SwPoint(MathPoint apiPoint)
        {
            double[] data = apiPoint.ArrayData;
            Point = new Point(data[0], data[1], data[2]);
        }

        internal Point Point { get; }
    }
}
