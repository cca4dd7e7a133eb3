// Stands in for the netapi32 calls NetGetJoinInformation and NetApiBufferFree. A machine here
// belongs to no Windows domain: it answers "workgroup" and allocates no buffer.
using System;

namespace VeltaRio
{
    public static class Win32
    {
        public enum NetJoinStatus
        {
            NetSetupUnknownStatus = 0,
            NetSetupUnjoined,
            NetSetupWorkgroupName,
            NetSetupDomainName,
        }

        public static int NetGetJoinInformation(string server, out IntPtr domain, out NetJoinStatus status)
        {
            domain = IntPtr.Zero;
            status = NetJoinStatus.NetSetupWorkgroupName;
            return 0;
        }

        public static int NetApiBufferFree(IntPtr buffer)
        {
            return 0;
        }
    }
}
