/*
 * Treats two entities as equal when their UID values are equal, so hashed collections using it
 * deduplicate by UID.
 */
using System.Collections.Generic;

namespace Zenledex.BoMLibrary.Entities
{
    internal class EntityComparer : IEqualityComparer<IBoMEntity>
    {
        public bool Equals(IBoMEntity x, IBoMEntity y)
        {
            return x.UID.Equals(y.UID);
        }

        public int GetHashCode(IBoMEntity obj)
        {
            return obj.UID.GetHashCode();
        }
    }
}
