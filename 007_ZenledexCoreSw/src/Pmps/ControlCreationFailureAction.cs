namespace Zenledex.Core.Sw.Pmps
{
    /// <summary>
    /// What the page does when a hosted control could not be created.
    /// </summary>
    public enum ControlCreationFailureAction
    {
        Cancel,
        Continue,
        Retry
    }
}
