using Zenledex.Core.Wrapper;

namespace Zenledex.Part.Beams
{
    public partial class BaseBeam
    {
        /// <summary>
        /// The component of the beam in the assembly.
        /// </summary>
        public Component Component { get; }
    }
}
