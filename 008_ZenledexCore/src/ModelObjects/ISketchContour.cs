/*
 * Chain of sketch segments; IsClosed tells whether the chain forms a loop.
 */
namespace Zenledex.Core.ModelObjects
{
    public interface ISketchContour : IModelObject
    {
        bool IsClosed();
        ISketchSegment[] GetSketchSegments();
    }
}
