using System.Collections.Generic;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Entities;

namespace Zenledex.Part.Attributes
{
    public partial class ConnectionAttribute
    {
        /// <summary>
        /// The components of the connection by role.
        /// </summary>
        public Dictionary<string, Component> Components { get; set; }

        /// <summary>
        /// The features of the connection by role.
        /// </summary>
        public Dictionary<string, Feature> Features { get; set; }

        /// <summary>
        /// The standard parts of the connection by role.
        /// </summary>
        public Dictionary<string, Component> StandardParts { get; set; }
    }
}
