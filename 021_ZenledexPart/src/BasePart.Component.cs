using Zenledex.Core.Wrapper;

namespace Zenledex.Part {
    public abstract partial class BasePart {
        /// <summary>
        /// The component of the part in the assembly.
        /// </summary>
        public Component Component { get; }
    }
}
