/*
 * Lists what sewing sheets may produce: a solid, sheets, or either one.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
	[Guid("7F7CA6BF-FD7E-485C-A516-5DC220F755D1")]
	[TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swSheetSewingOption_e")]
	public enum swSheetSewingOption_e
	{
		swSewToSolid = 0,
		/// <summary>
		/// Implicit values run 0, 1, 2 in declaration order.
		/// </summary>
		swSewToSheets,
		swSewToSolidOrSheets
	}
}
