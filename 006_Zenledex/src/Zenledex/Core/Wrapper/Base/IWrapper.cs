namespace Zenledex.Core.Wrapper.Base
{
    /// <summary>
    /// A wrapper around a raw host object.
    /// </summary>
    public interface IWrapper
    {
        object Data { get; set; }
    }
}
