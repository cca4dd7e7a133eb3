using Zenledex.Core.Wrapper.Base;

namespace Zenledex.Core.Wrapper
{
    public static class Extensions
    {
        /// <summary>
        /// Wraps a raw host object (or another wrapper of the same object) as T; other values give null.
        /// </summary>
        public static T Convert<T>(this object value) where T : class, IHasConverter<T>, new() => SwConverter.Convert<T>(value);
    }
}
