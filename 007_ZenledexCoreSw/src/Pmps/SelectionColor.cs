namespace Zenledex.Core.Sw.Pmps
{
    /// <summary>
    /// Highlight color of a selection box; one of the host's four selected-item colors.
    /// </summary>
    public enum SelectionColor
    {
        Color1,
        Color2,
        Color3,
        Color4,
        Red = Color1,
        RED = Color1,
        Green = Color2,
        GREEN = Color2,
        Yellow = Color3,
        YELLOW = Color3,
        BLUE = Color4,
        Orange = Color4,
        Rainbow = Color1
    }
}
