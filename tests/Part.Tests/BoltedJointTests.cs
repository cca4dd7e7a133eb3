using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using VelriVan;
using VelriVan.Data;
using VelriVan.Enums;
using Xunit;
using Zenledex.Database;
using Zenledex.Database.StdParts;
using Zenledex.Part.BoltedJoints;

namespace Part.Tests
{
    /// <summary>
    /// A bolt service folder with the stand-in as its starter and bolts.sql as its data (as in the VelriVan tests); a standard-part
    /// database and a cache database in a temporary folder.
    /// </summary>
    public sealed class BoltFixture : IDisposable
    {
        public BoltWrapper Wrapper { get; }
        public StdPartDb PartDatabase { get; }
        public NewConnection Database { get; }
        private readonly string basePath = Path.Combine(Path.GetTempPath(), "parts-" + Guid.NewGuid().ToString("N"));

        public BoltFixture()
        {
            var output = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(Path.Combine(basePath, "dir_icons"));
            foreach (var file in new[] { "BoltService.exe", "System.Data.SQLite.dll", "libe_sqlite3.so" })
                File.Copy(Path.Combine(output, file), Path.Combine(basePath, file));
            foreach (var file in new[] { "Berechnung64.lsp", "Ausfuehr64.lsp", "Zeichenketten.lsp" })
                File.WriteAllText(Path.Combine(basePath, file), string.Empty);
            // The service's cache of these files (shared with the VelriVan tests, same data) is kept if present.
            foreach (var file in new[] { "SCHUBDat.xml", "SCHUBDat_EN.xml" })
            {
                using (var connection = new SQLiteConnection($"Data Source=\"{Path.Combine(basePath, file)}\""))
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
            Wrapper = new BoltWrapper(basePath, port, Language.English);
            Wrapper.Connect();
            PartDatabase = new StdPartDb(Path.Combine(basePath, "stdparts"), output);
            Database = new NewConnection(Path.Combine(basePath, "cache"));
        }

        public void Dispose()
        {
            Wrapper.Disconnect();
            Directory.Delete(basePath, true);
        }
    }

    [Collection("host")]
    public class BoltedJointTests
    {
        private readonly BoltFixture fixture;

        public BoltedJointTests(BoltFixture fixture) => this.fixture = fixture;

        [Fact]
        public void StandardSetFromTheBoltServiceIsSavedAsPresetAndLoadedForAnotherGrip()
        {
            var factory = new RealBoltedJointFactory(fixture.Wrapper, fixture.PartDatabase);
            factory.LoadStandardSetKlid("160220400002", "M16", 0.03);

            factory.SaveAsPreset("M16", "Steel", fixture.Database);
            var loaded = new RealBoltedJointFactory(fixture.Wrapper, fixture.PartDatabase);
            loaded.LoadPreset("M16", "Steel", 0.05, fixture.Database);

            // Screw, gap, washer and nut of the standard set, in stack order; the preset keeps the parts and takes the new grip.
            string Stack(RealBoltedJointFactory f) => string.Join(" ", f.document.Order.Select(o =>
                o.Item1 == f.document.GapId ? "gap" : f.document.Members[o.Item1].GetType().Name + f.document.Members[o.Item1].LibrayId));
            Assert.Equal("Screw3 gap Washer1 Nut1", Stack(factory));
            Assert.Equal(Stack(factory), Stack(loaded));
            Assert.Equal(0.03, factory.GetGripLength());
            Assert.Equal(0.05, loaded.GetGripLength());
            Assert.False(loaded.HolesOnly);
        }

        [Theory]
        [InlineData(DiameterKey.M16, "D1")]
        [InlineData(DiameterKey.ClearanceHolesISO2016Close, "D1")]
        [InlineData(DiameterKey.Manu, "D2")]
        [InlineData(DiameterKey.ClearanceHolesISO2016Loose, "D3")]
        public void DiameterKeysOfThePartsReachTheBoltServiceByTheirColumnName(DiameterKey key, string column)
        {
            // The service reads the hole column by name (MAKE_SET, RESTORE), so 021's names must write the D-name.
            Assert.Equal(column, key.ToString());
        }
    }
}
