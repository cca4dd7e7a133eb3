namespace Zenledex.NumericalControl.DSTV.GeometryDetection.DataStructures
{
    /// <summary>
    /// Represents a planar contour of one of the plate views.
    /// </summary>
    internal class PlanarContour
    {
        /// <summary>
        /// Holds no state yet.
        /// </summary>
        public PlanarContour()
        {

        }
    }
}
