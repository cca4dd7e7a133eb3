namespace Zenledex.Core.PmpClasses
{
    /// <summary>
    /// The part of a page its handler uses.
    /// </summary>
    public interface IBasicPmpHandle
    {
        bool Pinned { get; set; }

        void Close(bool notifySw);

        void Show();
    }

    /// <summary>
    /// A page element with its id.
    /// </summary>
    public interface IPmpId
    {
        int Id { get; }
    }

    /// <summary>
    /// Marks the elements of a page.
    /// </summary>
    public interface IPmpElement
    {
    }
}
