namespace Zenledex.Types.Beams
{
    /// <summary>
    /// Represents the alignment position of a parallel beam relative to a single reference line.
    /// </summary>
    public enum ParallelOffset
    {
        /// <summary>
        /// Each value pairs a horizontal position with a vertical one; plain Center means neither
        /// side is offset.
        /// </summary>
        Center,
        CenterTop,
        CenterBottom,
        LeftCenter,
        LeftTop,
        LeftBottom,
        RightCenter,
        RightTop,
        RightBottom,
        TopLeft = LeftTop,
        Left = LeftCenter,
        BottomLeft = LeftBottom,
        Top = CenterTop,
        Bottom = CenterBottom,
        TopRight = RightTop,
        Right = RightCenter,
        BottomRight = RightBottom,
        FrontDown
    }
}
