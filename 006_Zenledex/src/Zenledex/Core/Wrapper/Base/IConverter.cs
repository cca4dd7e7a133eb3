using System.Collections.Generic;

namespace Zenledex.Core.Wrapper.Base
{
    /// <summary>
    /// Turns raw host objects (or other wrappers) into wrappers of type T.
    /// </summary>
    public interface IConverter<T>
    {
        T Convert(object value);

        IEnumerable<T> Convert(params object[] values);
    }
}
