using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace ProfileManager.Tests
{
    /// <summary>
    /// Starts the service stand-in on a free local port and points the access layer at it,
    /// before the first request creates its client.
    /// </summary>
    public class ServiceFixture : IDisposable
    {
        private readonly ProfileManagerService.Server server;

        public ServiceFixture()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Environment.SetEnvironmentVariable("PROFILEMANAGER_SERVICE_URL", $"http://127.0.0.1:{port}/");
            server = new ProfileManagerService.Server(port);
            server.Start();
        }

        public static string Data(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);

        public static string TempDir()
        {
            var dir = Path.Combine(Path.GetTempPath(), "pm-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public void Dispose() => server.Dispose();
    }

    [CollectionDefinition("service")]
    public class ServiceCollection : ICollectionFixture<ServiceFixture> { }
}
