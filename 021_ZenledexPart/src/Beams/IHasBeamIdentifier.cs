/*
 * Gives access to the beam identifier of its implementer.
 */
using Zenledex.Part.Beams.Allarel;

namespace Zenledex.Part.Beams
{
    public interface IHasBeamIdentifier
    {
        BeamIdentifier Identifier { get; }
    }
}
