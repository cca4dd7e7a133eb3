/*
 * Wraps a curve that the API reports as trimmed. Construction fails with ArgumentException for any
 * other curve, and with CadInteropException when the COM check itself fails.
 */
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Sw.Internal;
using Zenledex.Core.Sw.Resources;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System;

namespace Zenledex.Core.Sw
{
	/// <summary>
	/// Represents a trimmed curve.
	/// </summary>
	public class TrimmedCurve : Curve
	{
		internal TrimmedCurve(SolidWorks.Interop.sldworks.Curve apiCurve, SwInstance swInstance) : base(apiCurve, swInstance)
		{
			if (apiCurve == default) { throw new ArgumentNullException(nameof(apiCurve)); }
			try
			{
				if (apiCurve.IsTrimmedCurve() == false)
				{
					throw new ArgumentException(InternalStrings.CurveNotTrimmed);
				}
			}
			catch (System.Runtime.InteropServices.ExternalException ex)
			{
				// ExternalException is the base of COMException, so any COM error raised by
				// IsTrimmedCurve is rewrapped here.
				throw new CadInteropException(ex);
			}
		}
	}
}
