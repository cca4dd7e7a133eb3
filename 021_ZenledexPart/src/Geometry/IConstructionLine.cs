using Zenledex.Core.Wrapper;
using Zenledex.Types.Geometry;

namespace Zenledex.Part.Geometry
{
    /// <summary>
    /// A line a beam is built on, stored in the beam attribute as its data string.
    /// </summary>
    public interface IConstructionLine : ILineSegment
    {
        string GetDataString();

        bool TryGetComponent(out Component comp);
    }
}
