namespace Zenledex.Core
{
    /// <summary>
    /// Kinds of selected objects, e.g. to clear only the selected components.
    /// </summary>
    public enum SelectionType
    {
        Component,
    }
}
