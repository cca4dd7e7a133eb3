namespace Zenledex.Core.Wrapper.Base
{
    /// <summary>
    /// A wrapper that hands out the converter for its own type.
    /// </summary>
    public interface IHasConverter<T>
    {
        IConverter<T> GetConverter();
    }
}
