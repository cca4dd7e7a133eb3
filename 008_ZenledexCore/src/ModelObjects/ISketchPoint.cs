/*
 * Point in a sketch, read locally or globally, linked to its sketch, and deletable.
 */
using Zenledex.Core.Numerics;

namespace Zenledex.Core.ModelObjects
{
    public interface ISketchPoint : IModelObject
    {
        Point GetLocalPoint();
        Point GetPoint();
        ISketch GetSketch();
        void Delete();
    }
}
