using System.Collections.Generic;
using Zenledex.Core.Wrapper;

namespace Zenledex.Part.WCAs
{
    /// <summary>
    /// A connection whose components are welded together in groups.
    /// </summary>
    public interface IWeldment
    {
        IEnumerable<IEnumerable<Component>> GetWeldmentGroups();
    }
}
