using System;
using System.Data.SQLite;
using System.IO;
using System.Net;
using System.Net.Sockets;
using VelriVan.Enums;

namespace VelriVan.Tests
{
    /// <summary>
    /// A bolt service folder with the stand-in as its starter and bolts.sql as its data: the wrapper finds nothing on the
    /// port, starts the stand-in and connects; Dispose disconnects, which ends the stand-in. The Part tests compile it too.
    /// </summary>
    public class BoltServiceFixture : IDisposable
    {
        public BoltWrapper Wrapper { get; }
        /// <summary>The service's folder, which Dispose deletes.</summary>
        protected string BasePath { get; } = Path.Combine(Path.GetTempPath(), "bolt-" + Guid.NewGuid().ToString("N"));

        public BoltServiceFixture()
        {
            var output = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(Path.Combine(BasePath, "dir_icons"));
            foreach (var file in new[] { "BoltService.exe", "System.Data.SQLite.dll", "libe_sqlite3.so" })
                File.Copy(Path.Combine(output, file), Path.Combine(BasePath, file));
            foreach (var file in new[] { "Berechnung64.lsp", "Ausfuehr64.lsp", "Zeichenketten.lsp" })
                File.WriteAllText(Path.Combine(BasePath, file), string.Empty);
            var cache = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Zenledex", "AllaRel parametric", "schrbdlg");
            foreach (var file in new[] { "SCHUBDat.xml", "SCHUBDat_EN.xml" })
            {
                // The service copies its data into this cache once; a copy older than bolts.sql is stale. A fresh one
                // may be in use by the Part tests' service (same data), so it stays.
                var cached = Path.Combine(cache, file);
                if (File.Exists(cached) && File.GetLastWriteTimeUtc(cached) < File.GetLastWriteTimeUtc(Path.Combine(output, "bolts.sql")))
                    File.Delete(cached);
                using (var connection = new SQLiteConnection($"Data Source=\"{Path.Combine(BasePath, file)}\""))
                using (var command = new SQLiteCommand(File.ReadAllText(Path.Combine(output, "bolts.sql")), connection))
                {
                    connection.Open();
                    command.ExecuteNonQuery();
                }
            }
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Wrapper = new BoltWrapper(BasePath, port, Language.English);
            Wrapper.Connect();
        }

        public void Dispose()
        {
            Wrapper.Disconnect();
            Directory.Delete(BasePath, true);
        }
    }
}
