/*
 * Chooses which entities of an offset sketch become construction geometry.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
	[Guid("181EE430-7224-44F4-BD9E-B302BC4117FD")]
	[TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swSkOffsetMakeConstructionType_e")]
	public enum swSkOffsetMakeConstructionType_e
	{
		swSkOffsetDontMakeConstruction = 0,
		swSkOffsetMakeOrigConstruction = 1,
		swSkOffsetMakeOffsConstruction = 2,
		/// <summary>
		/// Both equals Orig (1) combined with Offs (2), so the values act as a two-bit mask: 1 | 2
		/// = 3.
		/// </summary>
		swSkOffsetMakeBothConstruction = 3
	}
}
