using SolidWorks.Interop.swconst;

namespace Zenledex.Core.PmpClasses
{
    /// <summary>
    /// The host's selection colours a selection box can use.
    /// </summary>
    public enum SelectionColor
    {
        BODY_SELECTED = swUserPreferenceIntegerValue_e.swSystemColorsSelectedItem1,
        FACE_SELECTED = swUserPreferenceIntegerValue_e.swSystemColorsSelectedItem2,
        EDGE_SELECTED = swUserPreferenceIntegerValue_e.swSystemColorsSelectedItem3
    }
}
