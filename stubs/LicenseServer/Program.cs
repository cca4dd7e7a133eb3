// Stand-in for the AluFrame licence server: `LicenseServer.exe <port> [seconds]` serves on 127.0.0.1, refusing every
// request, until it is ended or the given time (default one hour) has passed.
using System;
using System.Threading;

namespace Zenledex.License.Server
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 47391;
            int seconds = args.Length > 1 ? int.Parse(args[1]) : 3600;
            using (new LicenseServer(port))
            {
                Console.WriteLine($"Licence server stand-in on 127.0.0.1:{port}, refusing every request.");
                Thread.Sleep(TimeSpan.FromSeconds(seconds));
            }
        }
    }
}
