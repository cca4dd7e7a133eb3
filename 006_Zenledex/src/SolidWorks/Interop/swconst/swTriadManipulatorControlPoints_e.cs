/*
 * Identifies the origin, axis or plane handle of a triad manipulator.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
	[Guid("D10BFA94-4A5F-4912-9969-3C42E1C0D2FD")]
	[TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swTriadManipulatorControlPoints_e")]
	public enum swTriadManipulatorControlPoints_e
	{
		swTriadManipulatorOrigin = 0,
		/// <summary>
		/// Implicit numbering gives X axis 1, Y 2 and Z 3, then the XY, YZ and ZX planes 4, 5 and
		/// 6.
		/// </summary>
		swTriadManipulatorXAxis,
		swTriadManipulatorYAxis,
		swTriadManipulatorZAxis,
		swTriadManipulatorXYPlane,
		swTriadManipulatorYZPlane,
		swTriadManipulatorZXPlane
	}
}
