/*
 * Names the curve kind used by a spline style: a Bezier curve, or a B-spline of degree 3, 5 or 7.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
	[Guid("013A3AED-C031-4730-A41D-F7595C0255C8")]
	[TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swStyleSplineCurveType_e")]
	public enum swStyleSplineCurveType_e
	{
		BezierCurve = 0,
		BSpline_Degree3 = 1,
		BSpline_Degree5 = 2,
		BSpline_Degree7 = 3
	}
}
