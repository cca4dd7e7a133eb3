/*
 * Picks one of two tangent magnitude directions.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
	[Guid("33CCF97A-02AA-4DA2-92F6-8C99AEBEB86E")]
	[TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swTangentMagnitudeDirection_e")]
	public enum swTangentMagnitudeDirection_e
	{
		swTangentMagnitudeDirection1 = 1,
		/// <summary>
		/// Implicitly 2, following Direction1 = 1; the enum has no zero member.
		/// </summary>
		swTangentMagnitudeDirection2
	}
}
