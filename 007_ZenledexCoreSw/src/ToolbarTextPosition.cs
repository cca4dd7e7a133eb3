namespace Zenledex.Core.Sw
{
    /// <summary>
    /// Position of a toolbar item's text relative to its icon.
    /// </summary>
    public enum ToolbarTextPosition
    {
        Below,
        Horizontal,
        NoText,
        BelowIcon = Below,
        RightFromIcon = Horizontal
    }
}
