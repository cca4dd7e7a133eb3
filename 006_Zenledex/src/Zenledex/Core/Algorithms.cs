/*
 * Hashes a byte list to an int with FNV-1a: each byte is XOR-ed in, then the hash is multiplied by
 * the prime.
 */
using System;
using System.Collections.Generic;

namespace Zenledex.Core
{
    public static class Algorithms
    {
        /// <summary>
        /// Hashfunction FNV-1a, https://de.wikipedia.org/wiki/FNV-Hashfunktion
        /// </summary>
        public static int HashBytes(IList<byte> bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // unchecked lets the multiplication wrap modulo 2^32 rather than throw.
            unchecked
            {
                uint hash = 2166136261;
                foreach (byte b in bytes)
                {
                    hash = hash ^ b;
                    hash = hash * 16777619;
                }

                // The bits are reinterpreted, so large hashes turn negative.
                return (int)hash;
            }
        }
    }
}
