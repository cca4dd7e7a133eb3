using Zenledex.Core.Numerics;

namespace Zenledex.Types.BoltedJoints
{
    /// <summary>
    /// Placement point and axis of a catalogue screw, and its alternative standard.
    /// </summary>
    public record ScrewDimensions(Point Origin, Vector Direction, string AltStandard);
}
