using Zenledex.Core.Wrapper;

namespace Zenledex.Part.BamfPart
{
	public partial class Part
	{
		/// <summary>
		/// The component of the part in the assembly.
		/// </summary>
		public Component Component { get; }
	}
}
