namespace Zenledex.Core.Sw.Pmps
{
    /// <summary>
    /// Left alignment of a page control; mapped to the host's alignment in <see cref="ControlParams"/>.
    /// </summary>
    public enum LeftAlign
    {
        Undefined,
        LeftEdge,
        Indent,
        DoubleIndent,
        IndentedIcon = Indent,
        Medium = Indent,
        Small = LeftEdge,
        SpaceUnderLabel = LeftEdge,
        UnderRightOfFirstItem = Indent,
        ALIGN_TEXT_HORIZONTAL = LeftEdge,
        ALIGN_TEXT_VERTICAL = LeftEdge
    }
}
