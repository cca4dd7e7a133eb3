/*
 * Builds a Moq assembly of part components for the numbering and equivalence tests. Each title
 * gets one IPartModel mock, shared by every component made from it. Each model, and the assembly,
 * keeps its attributes in a dictionary by name, so an attribute written through one component is
 * visible through all components of that model. GetComponents(true) returns the current list in
 * creation order, and beams also register template data in the BeamDb mock under their id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Moq;
using Zenledex.Alu;
using Zenledex.Core;
using Zenledex.Core.Enums;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;
using Zenledex.Core.Params;

namespace AluBom.Tests
{
    /// <summary>
    /// An assembly of beams and connection parts as the CAD gives it: models keep their attributes
    /// by name (a component reads those of its model), so numbers written are read back.
    /// </summary>
    internal class FakeFrame
    {
        /// <summary>
        /// DefaultValue.Mock makes members that are not set up return mocks rather than null.
        /// </summary>
        public Mock<IAssemblyModel> Assembly { get; } = new Mock<IAssemblyModel> { DefaultValue = DefaultValue.Mock };
        public Mock<ICadInstance> Cad { get; } = new Mock<ICadInstance>();
        public Mock<IBeamDb> BeamDb { get; } = new Mock<IBeamDb>();
        private readonly List<IComponent> components = new List<IComponent>();
        private readonly Dictionary<string, Mock<IPartModel>> parts = new Dictionary<string, Mock<IPartModel>>();

        public FakeFrame()
        {
            Attributes(Assembly);
            Assembly.Setup(a => a.GetTitle()).Returns("Frame");
            Assembly.Setup(a => a.GetModelType()).Returns(ModelType.Assembly);
            // The lambda form re-reads the list on each call, so components added after
            // construction are returned.
            Assembly.Setup(a => a.GetComponents(true)).Returns(() => components.ToArray());
            Cad.Setup(c => c.GetActiveModel()).Returns(Assembly.Object);
        }

        /// <summary>A beam of <paramref name="length"/> metres; beams of one model share their attributes.</summary>
        public IComponent Beam(string name, AluBeamId id, double length)
        {
            var model = Part(name, 1.5);
            // The bounds span 0.04 by 0.04 by length along z. BomTests reads its 0.5 as the length
            // 500.
            model.Setup(m => m.GetBounds()).Returns((new Point(0, 0, 0), new Point(0.04, 0.04, length)));
            // The beam attribute holds an AluBeam element with the id's XML and a new assembly
            // uid.
            model.Object.AddAttribute("KlAluBeam").SetContent(new XElement("AluBeam", id.ToXml(), new XElement("AssemblyUid", Guid.NewGuid())).ToString());
            // The template data has a 0.04 by 0.04 section and no channels, slots or properties.
            BeamDb.Setup(db => db.GetTemplateData(id)).Returns(new AluTemplateData(id, (0.04, 0.04),
                new List<AluChannelData>(), new List<AluSlotData>(), new Dictionary<string, string>()));
            return Component(name, model);
        }

        /// <summary>A connection part; parts of one title are instances of one model.</summary>
        public IComponent ConnectionPart(string title)
        {
            // This must be checked before Part, because Part registers the title.
            bool known = parts.ContainsKey(title);
            var model = Part(title, 0.25);
            if (!known)
                new AluPartAttribute().Write(model.Object);
            // The suffix is the number of components made before this one. In BomTests' frame the
            // beam comes first, giving Bracket-1, Bracket-2 and Foot-3.
            return Component(title + "-" + components.Count, model);
        }

        /// <summary>A component that is neither beam nor part.</summary>
        public IComponent Other(string title) => Component(title, Part(title, 1));

        private Mock<IPartModel> Part(string title, double mass)
        {
            if (parts.TryGetValue(title, out var known))
                return known;
            var model = new Mock<IPartModel> { DefaultValue = DefaultValue.Mock };
            Attributes(model);
            model.Setup(m => m.GetTitle()).Returns(title + ".SLDPRT");
            model.Setup(m => m.GetMaterialName()).Returns("AlMgSi0.5");
            model.Setup(m => m.GetMassProperties()).Returns(Mock.Of<IMassProperties>(p => p.Mass == mass));
            // Equality is reference identity of the model object, so all components of one title
            // compare equal.
            model.Setup(m => m.Equals(It.IsAny<IModel>())).Returns((IModel other) => ReferenceEquals(other, model.Object));
            return parts[title] = model;
        }

        private IComponent Component(string name, Mock<IPartModel> model)
        {
            var component = new Mock<IComponent>();
            component.Setup(c => c.GetName()).Returns(name);
            component.Setup(c => c.GetModel()).Returns(model.Object);
            component.Setup(c => c.GetContext()).Returns(Assembly.Object);
            // A component reads its attributes from its model, so all instances of the model see
            // the same values.
            component.Setup(c => c.GetAttributeByName(It.IsAny<string>())).Returns((string n) => model.Object.GetAttributeByName(n));
            components.Add(component.Object);
            return component.Object;
        }

        /// <summary>Attributes kept by name, with their content.</summary>
        private static void Attributes<T>(Mock<T> model) where T : class, IModel
        {
            var store = new Dictionary<string, IAttribute>();
            // A name that was never added reads as null.
            model.Setup(m => m.GetAttributeByName(It.IsAny<string>())).Returns((string n) => store.TryGetValue(n, out var a) ? a : null);
            // AddAttribute replaces any attribute of the same name with a fresh, empty one.
            model.Setup(m => m.AddAttribute(It.IsAny<string>())).Returns((string n) => store[n] = Attribute());
        }

        private static IAttribute Attribute()
        {
            // The content starts empty and is held by the closures, so SetContent changes what
            // GetContent returns.
            string content = "";
            var attribute = new Mock<IAttribute>();
            attribute.Setup(a => a.GetContent()).Returns(() => content);
            attribute.Setup(a => a.SetContent(It.IsAny<string>())).Callback((string c) => content = c);
            return attribute.Object;
        }
    }
}
