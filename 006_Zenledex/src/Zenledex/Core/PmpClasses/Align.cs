using SolidWorks.Interop.swconst;

namespace Zenledex.Core.PmpClasses
{
    /// <summary>
    /// Left alignment of a page control, passed to the host as its left-align value.
    /// </summary>
    public enum Align : short
    {
        LeftEdge = swPropertyManagerPageControlLeftAlign_e.swControlAlign_LeftEdge,
        Left = LeftEdge,
        Center = swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent
    }
}
