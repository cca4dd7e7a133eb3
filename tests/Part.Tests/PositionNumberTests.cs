/*
 * Tests the position-number Manager on a top assembly that holds one pre-numbered part and three
 * sub-assembly components, two of which use the same frame document. The bolt service and part
 * database from the shared BoltFixture go into static PartSettings before the Manager is built.
 * The test then runs AssignNumbers followed by ClearAllNumbers and reads each component's number
 * back.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SolidWorks.Interop.sldworks;
using Xunit;
using Zenledex.Core.Wrapper;
using Zenledex.MetaData.PositionNumbers;
using Zenledex.MetaData.PositionNumbers.Attributes;
using AssemblyDoc = Zenledex.Core.Wrapper.AssemblyDoc;

namespace Part.Tests
{
    [Collection("host")]
    public class PositionNumberTests
    {
        private readonly BoltFixture fixture;

        /// <summary>
        /// xUnit passes in the BoltFixture instance created once for the "host" collection.
        /// </summary>
        public PositionNumberTests(BoltFixture fixture) => this.fixture = fixture;

        [Fact]
        public void ManagerNumbersTheAssemblyAndItsSubAssembliesWithFreeNumbersAndClearsThem()
        {
            var top = TestHost.Assembly();
            // A part that already carries position number 2 keeps it; equal sub-assemblies share one number.
            TestHost.Add(top, "bracket.SLDPRT", ("KlBOM", new XElement("BOM", new XElement("version", "1.0"), new XElement("data"), new XElement("PosNumber", 2))));
            var frame = new AssemblyDocClass(Path.Combine(Path.GetDirectoryName(top.PathName), "frame.SLDASM"));
            var stairs = new AssemblyDocClass(Path.Combine(Path.GetDirectoryName(top.PathName), "stairs.SLDASM"));
            // frame-1 and frame-2 use the same frame document, so they count as equal and should
            // share one number.
            top.Components.AddRange(new[] { new ComponentClass(frame, "frame-1"), new ComponentClass(stairs, "stairs-1"), new ComponentClass(frame, "frame-2") });
            var assembly = SwConverter.Convert<AssemblyDoc>(top);
            // What the program showing the numbers sets up: the bolt service and standard parts, for the bolted joints.
            Zenledex.Part.PartSettings.InjectedBoltWrapper = fixture.Wrapper;
            Zenledex.Part.PartSettings.InjectedPartDatabase = fixture.PartDatabase;
            var manager = new Manager(assembly);

            manager.AssignNumbers();

            // Looks up each component by name and reads the number assigned to it in the top
            // assembly.
            uint Number(string name) => Manager.GetAssignedNumberInAssembly(assembly.GetComponents(false).Single(c => c.Name == name), assembly);
            // The top assembly takes 1 and the bracket keeps 2, so the frames get the next free
            // number 3 and the stairs 4.
            Assert.Equal(new uint[] { 2, 3, 4, 3 }, new[] { "bracket-1", "frame-1", "stairs-1", "frame-2" }.Select(Number));
            Assert.Equal(1u, new AssemblyPosNrAttribute(assembly).AssemblyPosNumber);
            Assert.False(manager.Conflict);

            manager.ClearAllNumbers();

            // After clearing, every component and the assembly itself read 0.
            Assert.Equal(new uint[] { 0, 0, 0, 0 }, new[] { "bracket-1", "frame-1", "stairs-1", "frame-2" }.Select(Number));
            Assert.Equal(0u, new AssemblyPosNrAttribute(assembly).AssemblyPosNumber);
        }
    }
}
