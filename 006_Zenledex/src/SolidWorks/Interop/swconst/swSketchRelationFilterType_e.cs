/*
 * Codes for choosing which sketch relations a listing includes, with 0 meaning all of them.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
	[Guid("52A8AC05-773D-4493-8B9C-D4E14C68BE45")]
	[TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swSketchRelationFilterType_e")]
	public enum swSketchRelationFilterType_e
	{
		swAll = 0,
		swDangling = 1,
		/// <summary>
		/// Members after Dangling = 1 count upward, so SelectedEntities is 7.
		/// </summary>
		swOverDefining,
		swExternal,
		swDefinedInContext,
		swLocked,
		swBroken,
		swSelectedEntities
	}
}
