/*
 * Assembly gives a mock assembly and mock CAD instance that point at each other. Beam wraps a Moq
 * component in a real AluBeam. The component answers the KlAluBeam attribute, its transform, the
 * SystemAxis length and six named points, all derived from one coordinate system and a length.
 * Point registers each named point as its own feature setup.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Moq;
using Zenledex.Alu;
using Zenledex.Core;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;

namespace Alu.Tests
{
    /// <summary>
    /// Beams placed in an already active assembly, built from the features and attribute the
    /// beam code reads, so joint situations can be computed without a CAD system.
    /// </summary>
    internal static class CadFakes
    {
        internal static IAssemblyModel Assembly()
        {
            // The CAD instance reports this same assembly as its active model, and IsActive is
            // true. Code that checks the assembly against the active model therefore finds them
            // equal.
            var cad = new Mock<ICadInstance>();
            var assembly = new Mock<IAssemblyModel>();
            assembly.Setup(a => a.GetCadInstance()).Returns(cad.Object);
            assembly.Setup(a => a.IsActive()).Returns(true);
            cad.Setup(c => c.GetActiveModel()).Returns(assembly.Object);
            return assembly.Object;
        }

        internal static AluBeam Beam(IAssemblyModel assembly, IBeamDb db, AluBeamId id, CoordinateSystem coords, double length)
        {
            var component = new Mock<IComponent>();
            var attribute = new Mock<IAttribute>();
            // Each call adds a new AssemblyUid, so two fake beams never share one, even for the
            // same id.
            attribute.Setup(a => a.GetContent()).Returns(new XElement("AluBeam", id.ToXml(), new XElement("AssemblyUid", Guid.NewGuid())).ToString());
            component.Setup(c => c.GetAttributeByName("KlAluBeam")).Returns(attribute.Object);
            component.Setup(c => c.GetContext()).Returns(assembly);
            component.Setup(c => c.GetTransform()).Returns(coords.ToMatrix());
            var systemAxis = new Mock<ISketch>();
            // The beam length is given as dimension "D" of the SystemAxis sketch, and it also
            // fixes the end point below.
            systemAxis.Setup(s => s.GetDimensions()).Returns(new Dictionary<string, double> { ["D"] = length });
            component.Setup(c => c.GetFeatureByName("SystemAxis")).Returns(systemAxis.Object);
            // The end lies one length along the Z axis from the origin. The end beam in
            // JointDbTests has Z = UnitY, origin (0.5, 0, 0) and length 0.5, so its end is at
            // (0.5, 0.5, 0).
            Point end = coords.Origin.Translate(coords.ZAxis, length);
            foreach (var (name, origin) in new[] { ("Start", coords.Origin), ("End", end) })
            {
                Point(component, name + "Point", origin);
                // Each end point gets two companions, 0.01 from it along the system's X axis and
                // along its Y axis.
                Point(component, name + "PointX", origin.Translate(coords.XAxis, 0.01));
                Point(component, name + "PointY", origin.Translate(coords.YAxis, 0.01));
            }
            return new AluBeam(component.Object, db);
        }

        private static void Point(Mock<IComponent> component, string name, Point point)
        {
            var feature = new Mock<IPoint>();
            feature.Setup(p => p.GetPoint()).Returns(point);
            // Moq keeps setups with different name arguments apart, so each feature name answers
            // its own point.
            component.Setup(c => c.GetFeatureByName(name)).Returns(feature.Object);
        }
    }
}
