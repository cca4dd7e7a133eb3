// Stands in for NetworkBrowser, which lists the computers of the Windows network through
// netapi32 NetServerEnum. Here the only computer found is this machine.
using System.Collections;
using System.Net;

namespace VeltaRio
{
    public static class NetworkBrowser
    {
        public static ArrayList GetNetworkComputers()
        {
            return new ArrayList { Dns.GetHostName() };
        }
    }
}
