using Zenledex.Core.Enums;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Sw
{
	/// <summary>
	/// Represents an edge for which no explicit support has yet been established.
	/// </summary>
	public class UnsupportedEdge : Edge
	{
		internal UnsupportedEdge(SolidWorks.Interop.sldworks.Edge apiEdge, ModelDoc context) : base(apiEdge, context, ObjectType.Unsupported)
		{
		}
	}
}
