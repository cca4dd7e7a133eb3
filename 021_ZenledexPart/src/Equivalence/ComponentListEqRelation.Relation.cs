using Zenledex.Core.Wrapper;
using Zenledex.Types.Equivalence;

namespace Zenledex.Part.Equivalence
{
    public partial class ComponentListEqRelation
    {
        /// <summary>
        /// The relation the single components are compared with.
        /// </summary>
        private readonly IEqRelation<Component> relation;
    }
}
