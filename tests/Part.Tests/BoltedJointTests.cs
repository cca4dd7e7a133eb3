using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VelriVan.Tests;
using Xunit;
using Zenledex.Core.Numerics;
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
            Assert.DoesNotContain("● \r\n", factory.GetUserText(false));

            factory.SaveAsPreset("M16", "Steel", fixture.Database);
            var loaded = new RealBoltedJointFactory(fixture.Wrapper, fixture.PartDatabase);
            loaded.LoadPreset("M16", "Steel", 0.072, fixture.Database);

            // Screw, gap, washer and nut of the standard set, in stack order; the preset keeps the parts and takes the new grip,
            // with the screw for it (72 + 3 + 13 mm: the 90 mm one).
            string Stack(RealBoltedJointFactory f) => string.Join(" ", f.document.Order.Select(o =>
                o.Item1 == f.document.GapId ? "gap" : f.document.Members[o.Item1].GetType().Name + f.document.Members[o.Item1].LibrayId));
            Assert.Equal("Screw3 gap Washer1 Nut1", Stack(factory));
            Assert.Equal("Screw6 gap Washer1 Nut1", Stack(loaded));
            Assert.Equal(0.03, factory.GetGripLength());
            Assert.Equal(0.072, loaded.GetGripLength());
            Assert.False(loaded.HolesOnly);

            // After a new grip or a loaded preset the joint is built with the thread the service names, and its screw.
            factory.SetGripLength(0.05);
            foreach (var (f, screw) in new[] { (factory, 0.07), (loaded, 0.09) })
            {
                f.BasePositions = new List<(Point, Vector)> { (new Point(0, 0, 0), new Vector(0, 0, 1)) };
                var joint = f.GetBoltedJoint();
                Assert.Equal(("M16", screw), (f.document.Thread.Name, joint.NominalScrews.Single().Key.Length));
            }
        }
    }
}
