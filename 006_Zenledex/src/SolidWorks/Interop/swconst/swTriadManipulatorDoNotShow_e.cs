/*
 * Bit flags that choose which triad manipulator parts to hide. Zero hides nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
	[Guid("62435CCF-F1FD-42BD-8B9D-F6D2A0E5CC1A")]
	[TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swTriadManipulatorDoNotShow_e")]
	public enum swTriadManipulatorDoNotShow_e
	{
		swTriadManipulatorShowAll = 0,
		swTriadManipulatorDoNotShowOrigin = (1 << 0),
		swTriadManipulatorDoNotShowXAxis = (1 << 1),
		swTriadManipulatorDoNotShowYAxis = (1 << 2),
		swTriadManipulatorDoNotShowZAxis = (1 << 3),
		swTriadManipulatorDoNotShowXYPlane = (1 << 4),
		swTriadManipulatorDoNotShowYZPlane = (1 << 5),
		swTriadManipulatorDoNotShowZXPlane = (1 << 6),
		/// <summary>
		/// The ring flags take bits 7 to 9, after the plane bits. Flags combine with bitwise OR;
		/// for example Origin | XAxis = 1 | 2 = 3 hides both parts.
		/// </summary>
		swTriadManipulatorDoNotShowXYRING = (1 << 7),
		swTriadManipulatorDoNotShowYZRING = (1 << 8),
		swTriadManipulatorDoNotShowZXRING = (1 << 9)
	}
}
