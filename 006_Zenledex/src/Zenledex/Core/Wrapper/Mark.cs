namespace Zenledex.Core.Wrapper
{
    /// <summary>
    /// Selection marks passed to the host with a selection.
    /// </summary>
    public static class Mark
    {
        public const int None = 0;
    }
}
