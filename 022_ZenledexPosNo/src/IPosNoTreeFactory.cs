namespace Zenledex.PosNo
{
    /// <summary>
    /// Makes the position-number tree of the current mode.
    /// </summary>
    public interface IPosNoTreeFactory
    {
        bool ConflictsOnly { get; set; }
        void CycleMode();
        IPosNoTree GetTree();
    }
}
