using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Zenledex.Core.Wrapper;

namespace DStVAssistant.Tests
{
    /// <summary>
    /// A component of the stand-in host: its name and its part document (with the part's custom properties).
    /// </summary>
    internal class FakeComponent : Component2
    {
        internal readonly ModelDoc2Class Part;

        private FakeComponent(string name)
        {
            Name2 = name;
            Part = new ModelDoc2Class(name + ".SLDPRT", (int)swDocumentTypes_e.swDocPART) { Extension = new ModelDocExtensionClass() };
        }

        internal static (Component, FakeComponent) Create(string name)
        {
            var fake = new FakeComponent(name);
            return (SwConverter.Convert<Component>(fake), fake);
        }

        internal SolidWorks.Interop.sldworks.CustomPropertyManager Properties => Part.Extension[""];

        public dynamic Name2 { get; set; }
        public ModelDoc2 GetModelDoc2() => Part;
        public dynamic ExcludeFromBOM => false;
        public Feature FeatureByName(string p1) => null;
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
        public dynamic Solving => 0;
        public dynamic Transform2 { get; set; }
        public dynamic Visible { get; set; } = 1;
    }
}
