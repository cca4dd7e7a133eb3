/*
 * Adds two LINQ helpers: a subset test and fixed-size chunking.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.Core
{
    public static class LinqExtensions
    {
        public static bool ContainsAll<T>(
        this IEnumerable<T> containingList, IEnumerable<T> lookupList) => lookupList.Except(containingList).Any() == false;

        public static IEnumerable<IEnumerable<T>> Split<T>(this IEnumerable<T> source, int size)
        {
            // Integer division drops any partial tail: 7 items with size 3 give two chunks,
            // leaving the seventh out.
            int chunks = source.Count() / size;
            for (var i = 0; i < chunks; i++)
            {
                yield return source.Skip(i * size).Take(size);
            }
        }
    }
}
