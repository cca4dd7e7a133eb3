/*
 * Checks how components are grouped into equivalence classes. On a FakeFrame, parts of one model
 * form one class in order of first appearance, while the beam and the unrelated Plate stay out of
 * the part classes, and the beam classes hold only the beam. The second test drives SwInstance
 * over the SolidWorks interop types, with two components of one part document, and expects both in
 * one beam class.
 */
using System.IO;
using System.Linq;
using Moq;
using SolidWorks.Interop.sldworks;
using Xunit;
using Zenledex.Alu;
using Zenledex.Core;
using Zenledex.Core.Sw;
using Zenledex.Errors;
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

            // Each class is shown as its component names joined by commas.
            var parts = detection.GetEqParts(frame.Assembly.Object).Select(c => string.Join(",", c.Select(p => p.Component.GetName())));
            var beams = detection.GetEqBeams(frame.Assembly.Object, frame.BeamDb.Object).Select(c => string.Join(",", c.Select(b => b.Component.GetName())));

            // The names carry their creation index, so the brackets made first and last are
            // Bracket-0 and Bracket-4.
            Assert.Equal(new[] { "Bracket-0,Bracket-4", "Foot-2" }, parts);
            Assert.Equal(new[] { "Beam1" }, beams);
        }

        [Fact]
        public void BeamsOfOneModelInTheHostFormOneClass()
        {
            // Two components of one beam model in the host's assembly; the model carries the beam attribute.
            var app = new SldWorksClass();
            var cad = new SwInstance(app, Mock.Of<IHandleException>(), 1);
            var model = new PartDocClass(Path.Combine(Path.GetTempPath(), "Beam.SLDPRT"));
            var frame = new AssemblyDocClass(Path.Combine(Path.GetTempPath(), "Frame.SLDASM"));
            frame.Components.AddRange(new[] { new ComponentClass(model, "Beam-1"), new ComponentClass(model, "Beam-2") });
            app.Documents.Add(frame);
            int error = 0;
            app.ActivateDoc3(frame.GetTitle(), false, 0, ref error);
            var assembly = (IAssemblyModel)cad.GetActiveModel();
            // The attribute is written through the first component only, with minimal content, yet
            // both components are expected in one class.
            assembly.GetComponents(true).First().AddAttribute("KlAluBeam").SetContent("<AluBeam />");

            // The beam database is a bare mock, so its calls return Moq defaults.
            var beams = new SwAluAssemblyEqDetection().GetEqBeams(assembly, Mock.Of<IBeamDb>())
                .Select(c => string.Join(",", c.Select(b => b.Component.GetName())));

            Assert.Equal(new[] { "Beam-1,Beam-2" }, beams);
        }
    }
}
