// Stand-in for the outside bolt service's program (started by 030's BoltWrapper when nothing listens on its port).
// BoltService.exe <port> [<data file>]                                  serves on 127.0.0.1:<port> until the last registered client exits.
// BoltService.exe "<exec.lsp>" tcp <port> "<data file>" "<log>" "<start.xml>"  (as BoltWrapper starts it) starts the server
//                                                                       in a process of its own and returns once it listens.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Net.Sockets;
using System.Threading;

namespace BoltService
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length >= 4 && args[1] == "tcp")
                return Start(int.Parse(args[2], CultureInfo.InvariantCulture), args[3]);
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: BoltService <port> [<data file>]");
                return 2;
            }
            new BoltServer(int.Parse(args[0], CultureInfo.InvariantCulture), args.Length > 1 ? args[1] : null).Run();
            return 0;
        }

        private static int Start(int port, string dataFile)
        {
            var self = typeof(Program).Assembly.Location;
            Process.Start(new ProcessStartInfo(self, $"{port} \"{dataFile}\"") { UseShellExecute = false });
            for (var i = 0; i < 100; i++)
            {
                try
                {
                    using (var client = new TcpClient())
                    {
                        client.Connect("127.0.0.1", port);
                        return 0;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            Console.Error.WriteLine("The bolt service did not start listening on port " + port + ".");
            return 1;
        }
    }
}
