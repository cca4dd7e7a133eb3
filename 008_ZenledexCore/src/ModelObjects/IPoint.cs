/*
 * Reference point feature, read through GetLocalPoint or GetPoint.
 */
using Zenledex.Core.Numerics;

namespace Zenledex.Core.ModelObjects
{
    public interface IPoint : IFeature, IConstructionGeo
    {
        Point GetLocalPoint();
        Point GetPoint();
    }
}
