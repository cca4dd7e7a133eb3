/*
 * A beam whose start or end can be offset and reset.
 */
using Zenledex.Core.Numerics;

namespace Zenledex.Part.Beams
{
    public interface IModifiableBeam : IBaseBeam
    {
        void SetOffset(bool beamStart, Plane plane);

        void ResetOffset(bool beamStart);
    }
}
