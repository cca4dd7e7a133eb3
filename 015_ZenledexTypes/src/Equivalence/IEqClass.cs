/*
 * Declares an enumerable group of equivalent elements, comparable with other groups, that exposes
 * one representative.
 */
using System;
using System.Collections.Generic;

namespace Zenledex.Types.Equivalence
{
    public interface IEqClass<T> : IEnumerable<T>, IEquatable<IEqClass<T>>
    {
        bool TryAdd(T element);
        T Representative { get; }
    }
}
