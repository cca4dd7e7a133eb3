/*
 * Wraps any API feature without a dedicated type, tagging it ObjectType.Unsupported and adding no
 * behavior.
 */
using Zenledex.Core.Enums;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Sw
{
	public class UnsupportedFeature : Feature
	{
		internal UnsupportedFeature(SolidWorks.Interop.sldworks.Feature apiFeature, ModelDoc context) : base(apiFeature, context, ObjectType.Unsupported)
		{
		}
	}
}
