using Zenledex.Core.Wrapper;

namespace Zenledex.Part.Attributes
{
    public partial class ConnectionReferenceAttribute
    {
        /// <summary>
        /// The component that carries the references.
        /// </summary>
        private readonly Component component;
    }
}
