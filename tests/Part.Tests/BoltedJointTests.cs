using System;
using System.IO;
using System.Linq;
using VelriVan.Tests;
using Xunit;
using Zenledex.Database;
using Zenledex.Database.StdParts;
using Zenledex.Part.BoltedJoints;

namespace Part.Tests
{
    /// <summary>
    /// The VelriVan tests' bolt service (BoltServiceFixture.cs, linked), with a standard-part database and a cache
    /// database in its folder.
    /// </summary>
    public sealed class BoltFixture : BoltServiceFixture
    {
        public StdPartDb PartDatabase { get; }
        public NewConnection Database { get; }

        public BoltFixture()
        {
            PartDatabase = new StdPartDb(Path.Combine(BasePath, "stdparts"), AppDomain.CurrentDomain.BaseDirectory);
            Database = new NewConnection(Path.Combine(BasePath, "cache"));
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
    }
}
