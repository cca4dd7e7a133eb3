/*
 * Horizontal text alignment codes: None is 0, and Left, Center and Right are 1 to 3.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
	[Guid("95FA0B6F-6E35-4CF2-BFD7-07DE7FEBA459")]
	[TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swTextJustification_e")]
	public enum swTextJustification_e
	{
		swTextJustificationNone = 0,
		swTextJustificationLeft = 1,
		swTextJustificationCenter = 2,
		swTextJustificationRight = 3
	}
}
