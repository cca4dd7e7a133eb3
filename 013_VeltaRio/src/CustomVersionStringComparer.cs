/*
 * Orders version strings such as "1.2.3", "1.2.3b" or "1.2.3.12345678", using the injected
 * comparer only to detect equality and its own rules for everything else. Compare first normalises
 * both strings, then settles the "b" and eight-character-suffix cases, and finally compares
 * dot-separated segments numerically. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace VeltaRio {
    internal class CustomVersionStringComparer : IComparer<string> {
        /// <summary>
        /// Only a zero result matters: it ends Compare with 0, and its sign is otherwise ignored.
        /// </summary>
        readonly IComparer<string> _baseComparer;

        readonly Comparer<long> _longComparer = Comparer<long>.Default;

        public CustomVersionStringComparer(IComparer<string> baseComparer) {
            _baseComparer = baseComparer;
        }

        // ReSharper disable once ExcessiveIndentation
        public int Compare(string x, string y) {

            // Everything from the first underscore on is dropped, so "1.2.3_x" compares as
            // "1.2.3".
            if (x.Contains("_")) {
                x = x.Split('_')[0];
            }
            if (y.Contains("_")) {
                y = y.Split('_')[0];
            }

            // Example: x "1.2.4.12345678" against y "1.2.3" becomes x "1.2.4", because x has three
            // dots, y has two, the last segment is eight characters and x does not start with
            // "1.2.3.".
            if (y.Count(j => j == '.') == 2 && x.Count(k => k == '.') == 3 && !x.StartsWith(y + ".") && x.Substring(x.LastIndexOf(".", StringComparison.CurrentCultureIgnoreCase) + 1).Length == 8) {
                x = x.Substring(0, x.LastIndexOf('.'));
            }
            if (x.Count(j => j == '.') == 2 && y.Count(k => k == '.') == 3 && !y.StartsWith(x + ".") && y.Substring(y.LastIndexOf(".", StringComparison.CurrentCultureIgnoreCase) + 1).Length == 8) {
                y = y.Substring(0, y.LastIndexOf('.'));
            }


            // Version normal
            if (_baseComparer.Compare(x, y) == 0) { return 0; }

            // Version ohne "b" ist immer neuer
            if (y.Equals(x + "b")) { return 1; }
            if (x.Equals(y + "b")) { return -1; }
            // x "1.2.3.12345678" against y "1.2.3" returns 1, so the eight-character extension
            // ranks above its own base version.
            if (y.Count(j => j == '.') == 2 && x.Count(k => k == '.') == 3 && x.StartsWith(y + ".") && x.Substring(x.LastIndexOf(".", StringComparison.CurrentCultureIgnoreCase) + 1).Length == 8) { return 1; }
            if (x.Count(j => j == '.') == 2 && y.Count(k => k == '.') == 3 && y.StartsWith(x + ".") && y.Substring(y.LastIndexOf(".", StringComparison.CurrentCultureIgnoreCase) + 1).Length == 8) { return -1; }

            // detailed comparison

            string[] parentA = x.Replace("b", "").Split('.');
            string[] parentB = y.Replace("b", "").Split('.');

            // fill empty splits with "0"
            if (parentA.Length > parentB.Length) {
                // Array.Resize pads with null entries, which the loop turns into "0", so "1.2" is
                // compared like "1.2.0".
                Array.Resize(ref parentB, parentA.Length);
            }
            if (parentB.Length > parentA.Length) {
                Array.Resize(ref parentA, parentB.Length);
            }

            // xA and xB collect the digits of every visited segment for the final tie-break.
            string xA = "";
            string xB = "";

            // generating a numeric string because we have to ignore leading zeros

            if (parentA[0].Length > parentB[0].Length)
                return 1;
            // First segments are ranked by length before value: "10" beats "9" because 2
            // characters exceed 1. A non-numeric first segment makes long.Parse throw.
            if (parentB[0].Length > parentA[0].Length)
                return -1;

            if (long.Parse(parentA[0], CultureInfo.InvariantCulture) > long.Parse(parentB[0], CultureInfo.InvariantCulture))
                return 1;
            if (long.Parse(parentB[0], CultureInfo.InvariantCulture) > long.Parse(parentA[0], CultureInfo.InvariantCulture))
                return -1;

            for (int i = 0; i < parentA.Length; i++) {
                if (String.IsNullOrEmpty(parentA[i]))
                    parentA[i] = "0";

                if (String.IsNullOrEmpty(parentB[i]))
                    parentB[i] = "0";

                xA += parentA[i];
                xB += parentB[i];

                // Evvivo.local. Folgeversion ist neuer
                if (parentA[i].Length == 8 && !(parentB[i].Length == 8))
                    return -1;

                // If only one side has a segment of exactly eight characters, that side is older:
                // the result is -1 when it is in x and 1 when it is in y.
                if (parentB[i].Length == 8 && !(parentA[i].Length == 8))
                    return 1;

                if (long.Parse(parentA[i]) > long.Parse(parentB[i]) && !(parentA.Length == 8))
                    return 1;

                if (long.Parse(parentB[i]) > long.Parse(parentA[i]) && !(parentB.Length == 8))
                    return -1;
            }

            // This is reached when no segment decided. For example, "1.02" against "1.2" gives
            // "102" and "12", so x sorts after y.
            return _longComparer.Compare(long.Parse(xA, CultureInfo.InvariantCulture), long.Parse(xB, CultureInfo.InvariantCulture));
        }
    }
}
