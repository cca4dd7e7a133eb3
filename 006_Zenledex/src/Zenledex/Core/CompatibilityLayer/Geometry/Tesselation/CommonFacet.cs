/*
 * Presents a facet whose corners, normal and sheet creation each throw NotSupportedException when
 * used.
 */
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Common.Geometry.Tesselation;
using Zenledex.Core.Numerics;

namespace Zenledex.Core.CompatibilityLayer.Geometry.Tesselation
{
    public class CommonFacet : IFacet
    {
        public (Point, Point, Point) Corners => throw new System.NotSupportedException();

        public Vector Normal => throw new System.NotSupportedException();

        public IBody CreateSheet()
        {
            throw new System.NotSupportedException();
        }
    }
}
