/*
 * Drives the bolt wrapper that BoltServiceFixture supplies; xUnit creates that fixture once and
 * shares it with every test in the class. Most tests build a standard M16 set with GetStandardSet,
 * pass the resulting document to another wrapper call (SetGripLength, RestoreSet or
 * ShowBoltDialog), and compare members and placement order. Two tests reach internal types by
 * reflection. One serializes the set command and parses it with the service's own argument
 * splitter. The other points a fresh connection at a local TCP listener that sends its reply in
 * two pieces. Lengths are in metres, so a grip of 0.03 is 30 mm.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using VelriVan.Data;
using VelriVan.Enums;
using Xunit;

namespace VelriVan.Tests
{
    public class BoltWrapperTests : IClassFixture<BoltServiceFixture>
    {
        /// <summary>
        /// Taken from the shared fixture, so every test uses one wrapper and the connection held in
        /// its private service field.
        /// </summary>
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
            // Order's second items are offsets in metres: two at 0, one at the 0.03 grip and one
            // at the grip plus the 0.003 washer. Rounding to six places removes the floating-point
            // remainder of 0.03 + 0.003, so the exact comparison holds.
            Assert.Equal(new[] { 0, 0, 0.03, 0.033 }, set.Order.Select(o => Math.Round(o.Item2, 6)));
        }

        [Fact]
        public void SetGripLengthChangesTheScrewToTheNewGrip()
        {
            var set = wrapper.GetStandardSet("160220400002", "M16", 0.03, DiameterKey.D1);

            // Grip 0.05 needs 50 + 3 + 13 = 66 mm, so the 70 mm screw is expected, and the gap
            // takes the new grip.
            var longer = wrapper.SetGripLength(set, 0.05);

            Assert.Equal(0.07, longer.Members.Values.OfType<Screw>().Single().Length);
            Assert.Equal(0.05, longer.Gap.Length);
        }

        [Fact]
        public void RestoreSetFillsThePartsInFromTheirLibraryIds()
        {
            var set = wrapper.GetStandardSet("160220400002", "M16", 0.03, DiameterKey.D2);

            var restored = wrapper.RestoreSet(set);

            // Restoring works from the library ids alone, so type, library id and standard must
            // match member by member, in the same order.
            Assert.Equal(set.Members.Values.Select(m => (m.GetType(), m.LibrayId, m.Standard)), restored.Members.Values.Select(m => (m.GetType(), m.LibrayId, m.Standard)));
            Assert.Equal(DiameterKey.D2, restored.DiameterKey);
        }

        [Fact]
        public void ShowBoltDialogReadsTheConfirmedDocumentBack()
        {
            var set = wrapper.GetStandardSet("160220400002", "M16", 0.03, DiameterKey.D1);

            // The returned document must keep the same members in the same order and an equal
            // Order list.
            var shown = wrapper.ShowBoltDialog(set, false);

            Assert.Equal(set.Members.Values.Select(m => (m.GetType(), m.LibrayId)), shown.Members.Values.Select(m => (m.GetType(), m.LibrayId)));
            Assert.Equal(set.Order, shown.Order);
        }

        /// <summary>
        /// DIN 933 resolves to the same id as ISO 4017, its newer name. A standard with no match
        /// gives null rather than an exception.
        /// </summary>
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
            // A single quote anywhere in the standard text must be refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => wrapper.FindScrewKlId("DIN' OR '1'='1"));
        }

        [Fact]
        public void GetStandardSetSendsALanguageFileWithASpaceAsOneField()
        {
            // The folder name holds a space, so the language file path does too; the GUID suffix
            // keeps runs apart.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bolt data " + Guid.NewGuid().ToString("N"))).FullName;
            var langFile = Path.Combine(folder, "Zeichenketten.lsp");
            File.WriteAllText(langFile, string.Empty);
            try
            {
                // The command type and its constructor are not public, so both are reached by
                // reflection. The arguments are id, diameter key, size, grip, language and
                // language file path.
                var type = typeof(BoltWrapper).Assembly.GetType("VelriVan.Connection.Commands.GetStandardSet");
                var cmd = Activator.CreateInstance(type, BindingFlags.NonPublic | BindingFlags.Instance, null,
                    new object[] { "160220400002", DiameterKey.D1, "M16", 0.03, Language.English, langFile }, null);
                // Serialize returns the wire text. The MAKE_SET prefix and the trailing line break
                // are stripped before the rest goes to the service's Arguments splitter.
                var text = (string)type.GetMethod("Serialize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cmd, null);

                // The fields as the service reads them.
                var fields = (List<string>)typeof(global::BoltService.BoltServer).GetMethod("Arguments", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { text.Substring("MAKE_SET ".Length).TrimEnd('\r', '\n') });
                // The 0.03 m grip goes out as 30 with unit MM, and the path with its space must
                // arrive as a single field.
                Assert.Equal(new[] { "160220400002", "D1", "M16", "30", "MM", "ENGLISH", langFile }, fields);
            }
            finally
            {
                // Deleted recursively in finally, so a failed assertion leaves no folder behind.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void AReplyInTwoPacketsIsReadWhole()
        {
            // Port 0 lets the system choose a free port, which is then read back from
            // LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var reply = Task.Run(() =>
            {
                using (var client = listener.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    var request = "";
                    // The request is read byte by byte until the blank line that ends it.
                    while (!request.EndsWith("\r\n\r\n"))
                        request += (char)stream.ReadByte();
                    // The reply is sent as ":O" and, after a 300 ms pause, as "K" plus CRLF, so
                    // the client sees ":OK" only if it keeps reading across both writes.
                    stream.Write(Encoding.UTF8.GetBytes(":O"), 0, 2);
                    System.Threading.Thread.Sleep(300);
                    stream.Write(Encoding.UTF8.GetBytes("K\r\n"), 0, 3);
                }
                listener.Stop();
            });
            var assembly = typeof(BoltWrapper).Assembly;
            var connected = typeof(BoltWrapper).GetField("service", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wrapper);
            var serviceType = assembly.GetType("VelriVan.Connection.BoltService");
            // A new service is built on the listener's port, reusing the BasePath of the wrapper's
            // own service.
            var basePath = serviceType.GetProperty("BasePath", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(connected);
            var service = Activator.CreateInstance(serviceType, BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { port, Language.English, basePath }, null);
            serviceType.GetProperty("ConnectionId", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(service, 1);
            var hello = Activator.CreateInstance(assembly.GetType("VelriVan.Connection.Commands.HelloWorld"), true);

            serviceType.GetMethod("ExecuteCommand", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, new[] { hello });
            // Waiting for the server task ensures both pieces were written and the client closed
            // before the result is read.
            reply.Wait();

            // IsOkay must be true, which here means the two pieces were read as one reply.
            var okay = hello.GetType().GetProperty("Result", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(hello);
            Assert.True((bool)okay.GetType().GetProperty("IsOkay", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(okay));
        }

        [Fact]
        public void GetStandardSetGivesAnEmptyDocumentWhenNoScrewIsLongEnough()
        {
            // No M16 screw reaches a 1 m grip, so the document comes back with no members instead
            // of an exception.
            Assert.Empty(wrapper.GetStandardSet("160220400002", "M16", 1, DiameterKey.D1).Members);
        }
    }
}
