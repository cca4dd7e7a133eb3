/*
 * Converts arbitrary objects into wrapper type TTo by storing the underlying SolidWorks object
 * through IWrapper.Data, first unwrapping any wrapper it is given so one wrapper type can be
 * turned into another.
 */
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.Core.Wrapper.Base
{
    internal class WrapperConverter<TFrom, TTo> : IConverter<TTo>
        where TFrom : class
        where TTo : class, IWrapper, new()
    {
        private TTo Convert(TFrom value)
        {
            if (value == null) return default(TTo);
            if (value is IWrapper wrapper)
            {
                return new TTo() { Data = wrapper.Data };
            }
            return new TTo() { Data = value };
        }

        public TTo Convert(object value)
        {
            // Unwrapping happens once; if the result is not a TFrom, the as-cast gives null and
            // the private overload returns null.
            if (value is IWrapper wrapper) value = wrapper.Data;
            return Convert(value as TFrom);
        }

        public IEnumerable<TTo> Convert(params object[] values)
        {
            // Unlike SwWrapper.Wrap, a null array gives null here, not an empty sequence.
            if (values == null) return null;
            // Elements are unwrapped first, as in the single-value overload; the result
            // is lazy.
            return values.Select(x => x is IWrapper wrapper ? wrapper.Data : x)
                .Where(x => x is TFrom).Select(x => Convert((TFrom)x));
        }
    }
}
