using System;

namespace Zenledex.Types.Beams
{
    /// <summary>
    /// Describes the location of a beam cross-section.
    /// </summary>
    [Flags]
    public enum ParallelOffsetFlags
    {
        /// <summary>
        /// Center is zero, so it is the result when no side flag is set.
        /// </summary>
        Center = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8,
        None = Center,
        // The section shift of the X/Y spelling (021 NewBentBeam) equals that of the side flags (021 BeamPathIterator).
        XPos = Left,
        XNeg = Right,
        YNeg = Top,
        YPos = Bottom
    }
}
