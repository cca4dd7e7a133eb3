using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Wrapper.CommandManagerClasses
{
    /// <summary>
    /// How a command tab button shows its text.
    /// </summary>
    public enum TextDisplay
    {
        NoText = swCommandTabButtonTextDisplay_e.swCommandTabButton_NoText,
        TextBelow = swCommandTabButtonTextDisplay_e.swCommandTabButton_TextBelow,
        TextHorizontal = swCommandTabButtonTextDisplay_e.swCommandTabButton_TextHorizontal
    }
}
