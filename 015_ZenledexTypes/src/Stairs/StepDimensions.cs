using System.Collections.Generic;
using Zenledex.Core.Numerics;

namespace Zenledex.Types.Stairs
{
    /// <summary>
    /// Size, axes and placement of a catalogue step, its screw and its holes (going, rise).
    /// </summary>
    public record StepDimensions(double Width, double Depth, double Height, Vector Side, Vector Rise, Vector Going, Point Origin,
                                 double GripLength, string Thread, string Screw, List<(double Going, double Rise)> Holes);
}
