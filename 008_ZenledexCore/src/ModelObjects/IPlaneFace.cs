/*
 * Flat face given by a root point and a normal, which can host a new active sketch.
 */
using Zenledex.Core.Numerics;
using Zenledex.Core.Params;

namespace Zenledex.Core.ModelObjects
{
    public interface IPlaneFace : IFace
    {
        Point GetRoot();
        Vector GetNormal();
        ISketch AddAndActivateSketch();
        PlaneFaceEval GetPlaneEval();
    }
}
