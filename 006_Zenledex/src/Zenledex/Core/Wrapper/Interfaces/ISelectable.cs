namespace Zenledex.Core.Wrapper.Interfaces
{
    /// <summary>
    /// A wrapped object that can be selected in the host.
    /// </summary>
    public interface ISelectable
    {
        bool Select(bool append, SelectData selectData);

        void SelectStrict(bool append, SelectData selectData);
    }
}
