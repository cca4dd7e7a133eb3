/*
 * Orders version strings such as "1.2.3", "1.2.3b" or "1.2.3.12345678" so that the last item of an
 * ascending sort is the newest. Compare first normalises both strings. It then settles special
 * cases: base-comparer equality, a trailing "b", and an eight-character fourth segment. Only if
 * none applies does it compare segment by segment as numbers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace CheckForUpdate
{
    class CustomVersionStringComparer : IComparer<string>
    {
        /// <summary>
        /// Used only to detect equality; the ordering itself never comes from it.
        /// </summary>
        private readonly IComparer<string> _baseComparer;
        private readonly Comparer<long> _longComparer = Comparer<long>.Default;

        public CustomVersionStringComparer(IComparer<string> baseComparer)
        {
            this._baseComparer = baseComparer;
        }

        public int Compare(string x, string y)
        {
            if (x.Contains("_"))
                x = x.Replace("_", ".");
            if (y.Contains("_"))
                y = y.Replace("_", ".");
            // When one side has three parts and the other four, an eight-character fourth segment
            // on a different base is dropped. For example, x "1.2.4.12345678" against y "1.2.3"
            // becomes "1.2.4".
            if (y.Count(j => j == '.') == 2)
            {
                if (x.Count(k => k == '.') == 3 && (!x.StartsWith(y + ".") && (x.Substring(x.LastIndexOf(".") + 1)).Length == 8))
                    x = x.Substring(0, x.LastIndexOf('.'));
            }
            if (x.Count(j => j == '.') == 2)
            {
                if (y.Count(k => k == '.') == 3 && (!y.StartsWith(x + ".") && (y.Substring(y.LastIndexOf(".") + 1)).Length == 8))
                    y = y.Substring(0, y.LastIndexOf('.'));
            }
            if (_baseComparer.Compare(x, y) == 0) return 0;
            // A "b" suffix ranks below the same version without it: Compare("2.1", "2.1b") returns
            // 1.
            if (y.Equals(x + "b")) return 1;
            if (x.Equals(y + "b")) return -1;

            // An eight-character fourth segment on the same base ranks above that base, so
            // "1.2.3.12345678" beats "1.2.3".
            if (y.Count(j => j == '.') == 2)
            {
                if (x.Count(k => k == '.') == 3 && ((x.StartsWith(y + ".")) && (x.Substring(x.LastIndexOf(".") + 1)).Length == 8))
                    return 1;
            }
            if (x.Count(j => j == '.') == 2)
            {
                if (y.Count(k => k == '.') == 3 && ((y.StartsWith(x + ".")) && (y.Substring(y.LastIndexOf(".") + 1)).Length == 8))
                    return -1;
            }

            // Every "b" is removed and the shorter array is padded with nulls, which the loop
            // reads as "0".
            string[] xx = x.Replace("b", "").Split('.');
            string[] yy = y.Replace("b", "").Split('.');
            if (xx.Length > yy.Length) Array.Resize(ref yy, xx.Length);
            if (yy.Length > xx.Length) Array.Resize(ref xx, yy.Length);

            string strxx = "";
            string stryy = "";
            // A longer first segment wins before any parsing, e.g. "10.0" beats "9.9"; Int64.Parse
            // throws on non-numeric text.
            if (xx[0].Length > yy[0].Length) return 1;
            if (yy[0].Length > xx[0].Length) return -1;

            if (Int64.Parse(xx[0], CultureInfo.InvariantCulture) > Int64.Parse(yy[0], CultureInfo.InvariantCulture)) return 1;
            if (Int64.Parse(yy[0], CultureInfo.InvariantCulture) > Int64.Parse(xx[0], CultureInfo.InvariantCulture)) return -1;
            for (int i = 0; i < xx.Length; i++)
            {
                if (String.IsNullOrEmpty(xx[i])) xx[i] = "0";
                if (String.IsNullOrEmpty(yy[i])) yy[i] = "0";
                strxx += xx[i];
                stryy += yy[i];
                // At the same position, an eight-character segment ranks below a segment of any
                // other length.
                if (xx[i].Length == 8 && yy[i].Length != 8) return -1;
                if (yy[i].Length == 8 && xx[i].Length != 8) return 1;
                if (Int64.Parse(xx[i]) > Int64.Parse(yy[i]) && xx.Length != 8) return 1;
                if (Int64.Parse(yy[i]) > Int64.Parse(xx[i]) && yy.Length != 8) return -1;
            }

            // Reached when no segment decided; the concatenated digits are compared as one number.
            return _longComparer.Compare(Int64.Parse(strxx, CultureInfo.InvariantCulture), Int64.Parse(stryy, CultureInfo.InvariantCulture));
        }
    }
}
