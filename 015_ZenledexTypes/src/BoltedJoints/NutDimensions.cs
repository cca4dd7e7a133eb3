using Zenledex.Core.Numerics;

namespace Zenledex.Types.BoltedJoints
{
    /// <summary>
    /// Placement point and axis of a catalogue nut, and its alternative standard.
    /// </summary>
    public record NutDimensions(Point Origin, Vector Direction, string AltStandard);
}
