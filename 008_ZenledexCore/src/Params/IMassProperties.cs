/*
 * Read-only mass results from IModel.GetMassProperties. The six moments are the distinct entries
 * of a symmetric inertia tensor: three diagonal terms and three products.
 */
using Zenledex.Core.Numerics;

namespace Zenledex.Core.Params
{
    public interface IMassProperties
    {
        Point CenterOfMass { get; }
        double Volume { get; }
        double SurfaceArea { get; }
        double Mass { get; }
        double MomentXX { get; }
        double MomentYY { get; }
        double MomentZZ { get; }
        double MomentXY { get; }
        double MomentZX { get; }
        double MomentYZ { get; }
    }
}
