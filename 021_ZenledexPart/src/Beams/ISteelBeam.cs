/*
 * Combines offsettable beam ends with a beam identifier, adding no members.
 */
namespace Zenledex.Part.Beams
{
    public interface ISteelBeam : IModifiableBeam, IHasBeamIdentifier
    {
    }
}
