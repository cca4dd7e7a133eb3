using System;
using System.Linq;
using Xunit;
using Zenledex.Alu;
using Zenledex.Types.Equivalence.Sw;

namespace AluBom.Tests
{
    public class EqDetectionTests
    {
        [Fact]
        public void PartsOfOneModelFormOneClassAndOtherComponentsAreLeftOut()
        {
            var frame = new FakeFrame();
            frame.ConnectionPart("Bracket");
            frame.Beam("Beam1", new AluBeamId("Alu", "8", "40", "40x40"), 0.5);
            frame.ConnectionPart("Foot");
            frame.Other("Plate");
            frame.ConnectionPart("Bracket");
            var detection = new SwAluAssemblyEqDetection();

            var parts = detection.GetEqParts(frame.Assembly.Object).Select(c => string.Join(",", c.Select(p => p.Component.GetName())));
            var beams = detection.GetEqBeams(frame.Assembly.Object, frame.BeamDb.Object).Select(c => string.Join(",", c.Select(b => b.Component.GetName())));

            Assert.Equal(new[] { "Bracket-0,Bracket-4", "Foot-2" }, parts);
            Assert.Equal(new[] { "Beam1" }, beams);
        }

        [Fact]
        public void BeamsAreComparedByTheirHostGeometryOnly()
        {
            var frame = new FakeFrame();
            frame.Beam("Beam1", new AluBeamId("Alu", "8", "40", "40x40"), 0.5);
            frame.Beam("Beam2", new AluBeamId("Alu", "8", "40", "40x40"), 0.5);

            Assert.Throws<ArgumentException>(() => new SwAluAssemblyEqDetection().GetEqBeams(frame.Assembly.Object, frame.BeamDb.Object).ToList());
        }
    }
}
