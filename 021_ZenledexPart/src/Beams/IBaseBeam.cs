/*
 * Exposes a beam's component and the mid, x and y points at its start and end.
 */
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;

namespace Zenledex.Part.Beams
{
    public interface IBaseBeam
    {
        Component Component { get; }

        (Point mid, Point x, Point y) GetAllStartPoints(bool global = true);

        (Point mid, Point x, Point y) GetAllEndPoints(bool global = true);
    }
}
