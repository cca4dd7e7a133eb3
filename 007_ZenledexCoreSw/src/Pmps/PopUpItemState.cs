namespace Zenledex.Core.Sw.Pmps
{
    /// <summary>
    /// State of a page's pop-up menu item, handed to the host as an integer.
    /// </summary>
    public enum PopUpItemState
    {
    }
}
