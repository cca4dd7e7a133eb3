/*
 * Treats model documents as equal when their path names match by ordinal, case-sensitive
 * comparison, and hashes on the same path string.
 */
using System;
using System.Collections.Generic;
using Zenledex.Core.Wrapper;

namespace Zenledex.Core.Tools
{
    public class ModelDocComparer : IEqualityComparer<ModelDoc>
    {
        public bool Equals(ModelDoc x, ModelDoc y)
        {
            // Any null argument, even two nulls, compares unequal.
            if (x == null || y == null)
            {
                return false;
            }
            return x.GetPathName().Equals(y.GetPathName(), StringComparison.Ordinal);
        }

        public int GetHashCode(ModelDoc obj)
        {
            if (obj == null)
            {
                // Null has no hash here and throws.
                throw new ArgumentNullException(nameof(obj));
            }
            return obj.GetPathName().GetHashCode();
        }
    }
}
