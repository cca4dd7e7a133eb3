/*
 * Test doubles for the host's Component2 and Body2 interfaces, backed by a PartDocClass, so that
 * tests can write custom properties and add bodies that code under test reads through the wrapper
 * types. Create converts the fake to the wrapper Component and also returns the fake itself, which
 * is how a test reaches the part's properties. Members the tests do not exercise return fixed
 * answers. The component is fully resolved, visible, not suppressed, not virtual and in
 * configuration Default. The body is a solid named Body1 with no geometry.
 */
using System.Linq;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Zenledex.Core.Wrapper;

namespace DStVAssistant.Tests
{
    /// <summary>
    /// A component of the stand-in host: its name and its part document (with the part's custom properties and bodies).
    /// </summary>
    internal class FakeComponent : Component2
    {
        internal readonly PartDocClass Part;

        private FakeComponent(string name)
        {
            Name2 = name;
            // The part's path is the component name plus .SLDPRT, and GetPathName reports that
            // path back.
            Part = new PartDocClass(name + ".SLDPRT");
        }

        internal static (Component, FakeComponent) Create(string name)
        {
            var fake = new FakeComponent(name);
            // SwConverter wraps the fake as the library's Component. The returned pair lets a test
            // hand the wrapper to the code under test while inspecting the fake.
            return (SwConverter.Convert<Component>(fake), fake);
        }

        internal Body AddBody()
        {
            var body = new FakeSolidBody(Part);
            // The body is registered in the part's Bodies before it is wrapped, so the part owns
            // it.
            Part.Bodies.Add(body);
            return SwConverter.Convert<Body>(body);
        }

        internal SolidWorks.Interop.sldworks.CustomPropertyManager Properties => Part.Extension[""];

        public dynamic Name2 { get; set; }
        public ModelDoc2 GetModelDoc2() => Part;
        public dynamic ExcludeFromBOM => false;
        public Feature FeatureByName(string p1) => Part.FeatureByName(p1);
        public dynamic FindAttribute(AttributeDef p1, int p2) => null;
        public dynamic FirstFeature() => null;
        public object[] GetBodies3(int p1, out object p2) { p2 = null; return new object[0]; }
        public dynamic GetBody() => null;
        public dynamic GetBox(object p1, object p2) => null;
        public object[] GetChildren() => new object[0];
        public dynamic GetCorresponding(object p1) => null;
        public dynamic GetCorrespondingEntity(object p1) => null;
        public dynamic GetID() => 1;
        public dynamic GetMates() => null;
        public Component2 GetParent() => null;
        public dynamic GetPathName() => Part.PathName;
        public dynamic GetSelectByIDString() => Name2;
        public dynamic GetSuppression() => (int)swComponentSuppressionState_e.swComponentFullyResolved;
        public dynamic IsFixed() => false;
        public dynamic IsPatternInstance() => false;
        public dynamic IsRoot() => false;
        public dynamic IsSuppressed() => false;
        public dynamic IsVirtual => false;
        public bool MakeVirtual2(bool p1) => false;
        public double[] MaterialPropertyValues { get; set; }
        public dynamic ReferencedConfiguration { get; set; } = "Default";
        public bool RemoveMaterialProperty2(int p1, object p2) => false;
        public dynamic SaveVirtualComponent(object p1) => false;
        public dynamic Select4(object p1, object p2, object p3) => true;
        public dynamic SetMaterialPropertyValues2(object p1, object p2, object p3) => true;
        public dynamic SetSuppression2(int p1) => 0;
        public dynamic SetVisibilityInAsmDisplayStates(object p1, object p2, object p3) => true;
        public dynamic Solving => -1;
        public dynamic Transform2 { get; set; }
        public dynamic Visible { get; set; } = 1;
    }

    /// <summary>
    /// A body of a stand-in part, without geometry: its attributes are those of the part's feature tree attached to it.
    /// </summary>
    internal class FakeSolidBody : Body2
    {
        private readonly ModelDoc2Class part;

        internal FakeSolidBody(ModelDoc2Class part) => this.part = part;

        /// <summary>
        /// Finds attributes by scanning the part's features for specific features that are
        /// Attribute objects attached to this body. The second argument indexes into those matches,
        /// and an index past the end gives null. The definition argument p1 is not consulted.
        /// </summary>
        public dynamic FindAttribute(object p1, object p2) => part.Features.Select(feature => (object)feature.GetSpecificFeature())
            .OfType<Attribute>().Where(attribute => attribute.GetEntity() == this).ElementAtOrDefault((int)p2);
        public dynamic GetExtremePoint(double p1, double p2, double p3, out double p4, out double p5, out double p6) { p4 = p5 = p6 = 0; return true; }
        public dynamic ApplyTransform(MathTransform p1) => false;
        public dynamic Check3 => 0;
        public Body2 Copy() => this;
        public int Display3(Component2 p1, int p2, int p3) => 0;
        public dynamic GetBodyBox() => null;
        public bool GetCoincidenceTransform2(Body2 p1, out MathTransform p2) { p2 = null; return false; }
        public dynamic GetEdges() => null;
        public object[] GetFaces() => null;
        public dynamic GetMassProperties(object p1) => null;
        /// <summary>
        /// Hides object.GetType behind the host's body-type code, so callers asking for the body
        /// type see a solid body.
        /// </summary>
        public new int GetType() => (int)swBodyType_e.swSolidBody;
        public dynamic GetVertices() => null;
        public dynamic Hide(Component2 p1) => false;
        public dynamic IsTemporaryBody() => false;
        public double[] MaterialPropertyValues2 { get; set; }
        public dynamic Name => "Body1";
        public dynamic Operations2(int p1, Body2 p2, out int p3) { p3 = 0; return null; }
        public bool Select2(bool p1, SolidWorks.Interop.sldworks.SelectData p2) => false;
    }
}
