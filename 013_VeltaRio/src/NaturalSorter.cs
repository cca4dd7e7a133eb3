/*
 * Splits both strings into alternating digit and non-digit runs and compares them pair by pair,
 * numbers by value and text ignoring case; when all shared runs match, fewer runs sorts first.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace VeltaRio
{
    /// <summary>
    /// Orders strings with their digit runs compared as numbers, so "NX 9.0" comes before "NX 10.0".
    /// </summary>
    public class NaturalSorter : IComparer<string>
    {
        private static readonly Regex Chunks = new Regex(@"\d+|\D+");

        public int Compare(string x, string y)
        {
            // Ordinal comparison puts null before any string.
            if (x == null || y == null) return string.CompareOrdinal(x, y);
            MatchCollection a = Chunks.Matches(x), b = Chunks.Matches(y);
            for (int i = 0; i < a.Count && i < b.Count; i++)
            {
                string ca = a[i].Value, cb = b[i].Value;
                int result = char.IsDigit(ca[0]) && char.IsDigit(cb[0])
                    ? CompareNumbers(ca, cb)
                    : string.Compare(ca, cb, System.StringComparison.OrdinalIgnoreCase);
                if (result != 0) return result;
            }
            return a.Count.CompareTo(b.Count);
        }

        private static int CompareNumbers(string a, string b)
        {
            a = a.TrimStart('0');
            b = b.TrimStart('0');
            // Leading zeros are dropped, then the shorter digit run is smaller: "007" against "10"
            // becomes "7" against "10", so 7 sorts first, with no parsing and no overflow.
            return a.Length != b.Length ? a.Length.CompareTo(b.Length) : string.CompareOrdinal(a, b);
        }
    }
}
