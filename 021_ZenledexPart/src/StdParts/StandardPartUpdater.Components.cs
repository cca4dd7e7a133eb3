using System.Collections.Generic;
using Zenledex.Core.Wrapper;

namespace Zenledex.Part.StdParts
{
    public partial class StandardPartUpdater
    {
        /// <summary>
        /// The standard parts that already exist in the assembly.
        /// </summary>
        private IList<Component> components;
    }
}
