using Zenledex.Core.Numerics;

namespace Zenledex.Types.BoltedJoints
{
    /// <summary>
    /// Placement point and axis of a catalogue washer, and its alternative standard.
    /// </summary>
    public record WasherDimensions(Point Origin, Vector Direction, string AltStandard);
}
