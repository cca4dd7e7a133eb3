/*
 * Generic base for wrappers that keep a SolidWorks object of type TFrom inside a derived wrapper
 * TTo; the instance Convert methods only forward to the static Wrap methods, which create TTo and
 * set SwData directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.Core.Wrapper.Base
{
    internal class SwWrapper<TFrom, TTo> : IWrapper, IConverter<TTo> where TFrom : class where TTo : SwWrapper<TFrom, TTo>, new()
    {
        internal TFrom SwData { get; private set; }

        public object Data { get => SwData; set => SwData = (TFrom)value; }

        public TTo Convert(object value) => SwWrapper<TFrom, TTo>.Wrap(value);

        public IEnumerable<TTo> Convert(params object[] values) => SwWrapper<TFrom, TTo>.Wrap(values);

        public static TTo Wrap(object value)
        {
            // A null value, or one that is not a TFrom, yields null rather than an exception.
            if (!(value is TFrom converted)) return default(TTo);
            return new TTo() { SwData = converted };
        }

        public static IEnumerable<TTo> Wrap(params object[] values)
        {
            values = values ?? Array.Empty<object>();
            // A null array is treated as empty, elements that are not TFrom are dropped, and the
            // wrappers are created lazily on enumeration.
            return values.OfType<TFrom>().Select(x => new TTo() { SwData = x });
        }
    }
}
