/*
 * Compares components by their model documents, delegating to ModelDocComparer, so two components
 * match when their documents have the same path name.
 */
using System.Collections.Generic;
using Zenledex.Core.Wrapper;

namespace Zenledex.Core.Tools
{
    public class ComponentDocComparer : IEqualityComparer<Component>
    {
        private readonly ModelDocComparer modelDocComparer;

        public ComponentDocComparer()
        {
            modelDocComparer = new ModelDocComparer();
        }

        public bool Equals(Component x, Component y)
        {
            // A null component passes a null document on, which never compares equal.
            return modelDocComparer.Equals(x?.GetModelDoc(), y?.GetModelDoc());
        }

        public int GetHashCode(Component obj)
        {
            return modelDocComparer.GetHashCode(obj?.GetModelDoc());
        }
    }
}
