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

namespace VelriVan.Tests
{
    /// <summary>
    /// A bolt service folder with the stand-in as its starter and bolts.sql as its data: the wrapper finds nothing on the
    /// port, starts the stand-in and connects; Dispose disconnects, which ends the stand-in.
    /// </summary>
    public sealed class BoltServiceFixture : IDisposable
    {
        public BoltWrapper Wrapper { get; }
        private readonly string basePath = Path.Combine(Path.GetTempPath(), "bolt-" + Guid.NewGuid().ToString("N"));

        public BoltServiceFixture()
        {
            var output = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(Path.Combine(basePath, "dir_icons"));
            foreach (var file in new[] { "BoltService.exe", "System.Data.SQLite.dll", "libe_sqlite3.so" })
                File.Copy(Path.Combine(output, file), Path.Combine(basePath, file));
            foreach (var file in new[] { "Berechnung64.lsp", "Ausfuehr64.lsp", "Zeichenketten.lsp" })
                File.WriteAllText(Path.Combine(basePath, file), string.Empty);
            var cache = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Zenledex", "AllaRel parametric", "schrbdlg");
            foreach (var file in new[] { "SCHUBDat.xml", "SCHUBDat_EN.xml" })
            {
                // The service copies its data into this cache once; a copy older than bolts.sql is stale. A fresh one
                // may be in use by the Part tests' service (same data), so it stays.
                var cached = Path.Combine(cache, file);
                if (File.Exists(cached) && File.GetLastWriteTimeUtc(cached) < File.GetLastWriteTimeUtc(Path.Combine(output, "bolts.sql")))
                    File.Delete(cached);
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
        }

        public void Dispose()
        {
            Wrapper.Disconnect();
            Directory.Delete(basePath, true);
        }
    }

    public class BoltWrapperTests : IClassFixture<BoltServiceFixture>
    {
        private readonly BoltWrapper wrapper;

        public BoltWrapperTests(BoltServiceFixture fixture) => wrapper = fixture.Wrapper;

        [Fact]
        public void GetStandardSetPicksTheShortestScrewThroughGripWasherAndNut()
        {
            var set = wrapper.GetStandardSet("160220400002", "M16", 0.03, DiameterKey.D1);

            // 30 mm grip + 3 mm washer + 13 mm nut need 46 mm: the 50 mm screw of the four M16 lengths.
            var screw = set.Members.Values.OfType<Screw>().Single();
            Assert.Equal(("3", 0.05, 0.016), (screw.LibrayId, screw.Length, screw.Diameter));
            Assert.Equal(0.003, set.Members.Values.OfType<Washer>().Single().Thickness);
            Assert.Equal(new[] { 0, 0, 0.03, 0.033 }, set.Order.Select(o => Math.Round(o.Item2, 6)));
        }

        [Fact]
        public void SetGripLengthChangesTheScrewToTheNewGrip()
        {
            var set = wrapper.GetStandardSet("160220400002", "M16", 0.03, DiameterKey.D1);

            var longer = wrapper.SetGripLength(set, 0.05);

            Assert.Equal(0.07, longer.Members.Values.OfType<Screw>().Single().Length);
            Assert.Equal(0.05, longer.Gap.Length);
        }

        [Fact]
        public void RestoreSetFillsThePartsInFromTheirLibraryIds()
        {
            var set = wrapper.GetStandardSet("160220400002", "M16", 0.03, DiameterKey.D2);

            var restored = wrapper.RestoreSet(set);

            Assert.Equal(set.Members.Values.Select(m => (m.GetType(), m.LibrayId, m.Standard)), restored.Members.Values.Select(m => (m.GetType(), m.LibrayId, m.Standard)));
            Assert.Equal(DiameterKey.D2, restored.DiameterKey);
        }

        [Fact]
        public void ShowBoltDialogReadsTheConfirmedDocumentBack()
        {
            var set = wrapper.GetStandardSet("160220400002", "M16", 0.03, DiameterKey.D1);

            var shown = wrapper.ShowBoltDialog(set, false);

            Assert.Equal(set.Members.Values.Select(m => (m.GetType(), m.LibrayId)), shown.Members.Values.Select(m => (m.GetType(), m.LibrayId)));
            Assert.Equal(set.Order, shown.Order);
        }

        [Theory]
        [InlineData("DIN EN ISO 4017", "160220400002")]
        [InlineData("DIN 933", "160220400002")]
        [InlineData("DIN 931", null)]
        public void FindScrewKlIdMatchesTheStandardOrItsOldName(string standard, string klId)
        {
            Assert.Equal(klId, wrapper.FindScrewKlId(standard));
        }

        [Fact]
        public void FindScrewKlIdRefusesQuotes()
        {
            Assert.Throws<ArgumentException>(() => wrapper.FindScrewKlId("DIN' OR '1'='1"));
        }

        [Fact]
        public void GetStandardSetGivesAnEmptyDocumentWhenNoScrewIsLongEnough()
        {
            Assert.Empty(wrapper.GetStandardSet("160220400002", "M16", 1, DiameterKey.D1).Members);
        }
    }
}
