using System;

namespace VeltaRio.Hilfsklassen {
	/// <summary>
	/// This class represents the methods to check whether the system is a member of a domain.
	/// </summary>
	public class DomainChecker {
		/// <summary>
		/// Checks whether the computer is connected to a Windows domain using
		/// the Win32 NetGetJoinInformation function, which returns the join status of the computer.
		/// </summary>
		/// <returns>true if connected to a domain, and false otherwise</returns>
		public static bool IsInDomain() {
			Win32.NetJoinStatus status = Win32.NetJoinStatus.NetSetupUnknownStatus;
			var pDomain = IntPtr.Zero;
			var res = Win32.NetGetJoinInformation(null, out pDomain, out status);
			// The buffer is freed before the result is checked, so it is released whether the call
			// succeeded or not.
			if (pDomain != IntPtr.Zero) {
				Win32.NetApiBufferFree(pDomain);
			}
			if (res == 0) {
				return status == Win32.NetJoinStatus.NetSetupDomainName;
			}
			// A nonzero result throws instead of returning false.
			throw new Exception("Domain Info Get Failed", new System.ComponentModel.Win32Exception());
		}
	}

}
