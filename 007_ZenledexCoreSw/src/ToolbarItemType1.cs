namespace Zenledex.Core.Sw
{
    /// <summary>
    /// Kind of an item added to a <see cref="Toolbar1"/>.
    /// </summary>
    public enum ToolbarItemType1
    {
        Default,
        Flyout,
        Spacer
    }
}
