// Stand-in for the update web servers: starts UpdateServer on 127.0.0.1:<port> with the release list of a file
// and, if given, the folder of the packages it serves.
using System;
using System.IO;
using System.Threading;

namespace UpdateServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length < 2 || args.Length > 3 || !int.TryParse(args[0], out var port))
            {
                Console.WriteLine("Usage: UpdateServer <port> <release-list-file> [<package-folder>]");
                return;
            }
            var server = new UpdateServer(port);
            var releases = Release.Read(File.ReadAllLines(args[1]));
            server.AddCheckForUpdateRoutes(releases);
            server.AddVeltaRioRoutes(releases, port, args.Length > 2 ? args[2] : null);
            server.Start();
            Console.WriteLine($"Update server stand-in on http://127.0.0.1:{port}/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
