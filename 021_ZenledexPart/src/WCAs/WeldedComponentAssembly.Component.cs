using Zenledex.Core.Wrapper;

namespace Zenledex.Part.WCAs
{
	public partial class WeldedComponentAssembly
	{
		/// <summary>
		/// The sub-assembly component that holds the welded components.
		/// </summary>
		public Component WcaComponent { get; }
	}
}
