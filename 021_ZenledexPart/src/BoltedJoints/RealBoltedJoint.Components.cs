using System.Collections.Generic;
using Zenledex.Core.Wrapper;
using Zenledex.Types.BoltedJoints;

namespace Zenledex.Part.BoltedJoints
{
    public partial class RealBoltedJoint
    {
        /// <summary>
        /// The components of the joint by their bolt id.
        /// </summary>
        private Dictionary<ScrewId, List<Component>> screws = new Dictionary<ScrewId, List<Component>>();
        private Dictionary<NutId, List<Component>> nuts = new Dictionary<NutId, List<Component>>();
        private Dictionary<WasherId, List<Component>> washers = new Dictionary<WasherId, List<Component>>();
    }
}
