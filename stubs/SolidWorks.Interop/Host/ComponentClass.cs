// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): a component of a stand-in assembly. It shows the feature
// tree and path of the document it was made from, holds its name, transform (the identity unless moved) and suppression,
// selects itself into the document its select data came from, and has no geometry.
using System.Linq;
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public class ComponentClass : Component2
    {
        private readonly ModelDoc2Class document;

        public ComponentClass(ModelDoc2Class document, string name)
        {
            this.document = document;
            Name2 = name;
        }

        public Component2 Parent { get; set; }
        public bool Suppressed { get; set; }

        public Feature FeatureByName(string p1) => document?.FeatureByName(p1);
        public dynamic FirstFeature() => document?.FirstFeature();
        public ModelDoc2 GetModelDoc2() => document;
        public dynamic GetPathName() => document.PathName;
        public Component2 GetParent() => Parent;
        public object[] GetChildren() => (document as AssemblyDocClass)?.Components.Cast<object>().ToArray() ?? new object[0];
        public dynamic IsSuppressed() => Suppressed;
        public dynamic GetSuppression() => Suppressed ? (int)swComponentSuppressionState_e.swComponentSuppressed : (int)swComponentSuppressionState_e.swComponentFullyResolved;
        public dynamic SetSuppression2(int p1) { Suppressed = p1 == (int)swComponentSuppressionState_e.swComponentSuppressed; return true; }
        public dynamic Solving => document.GetType() == (int)swDocumentTypes_e.swDocASSEMBLY ? 0 : -1;
        public dynamic Name2 { get; set; }
        public dynamic Transform2 { get; set; } = new MathTransformClass { ArrayData = new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 0 } };
        public dynamic IsVirtual => false;
        public dynamic ExcludeFromBOM => false;
        public dynamic ReferencedConfiguration { get; set; } = "Default";
        public dynamic Visible { get; set; } = 1;
        public double[] MaterialPropertyValues { get; set; }
        public dynamic GetSelectByIDString() => (string)Name2;
        public dynamic IsRoot() => (document as AssemblyDocClass)?.Root == this;
        public dynamic IsFixed() => false;
        public dynamic IsPatternInstance() => false;
        /// <summary>
        /// Every component gives 0 in this stub, unlike SolidWorks, which gives each component its
        /// own ID.
        /// </summary>
        public dynamic GetID() => 0;
        public dynamic FindAttribute(AttributeDef p1, int p2) => null;
        /// <summary>
        /// Gives no bodies, unlike SolidWorks, which returns the component's bodies of the
        /// requested type.
        /// </summary>
        public object[] GetBodies3(int p1, out object p2) { p2 = null; return new object[0]; }
        public dynamic GetBody() => null;
        public dynamic GetBox(object p1, object p2) => null;
        public dynamic GetCorresponding(object p1) => null;
        public dynamic GetCorrespondingEntity(object p1) => null;
        public dynamic GetMates() => null;
        public bool MakeVirtual2(bool p1) => false;
        public bool RemoveMaterialProperty2(int p1, object p2) => false;
        public dynamic SaveVirtualComponent(object p1) => false;
        public dynamic Select4(object p1, object p2, object p3) => p2 is SelectDataClass data && data.Manager.Select(this, (bool)p1, (int)data.Mark);
        public dynamic SetMaterialPropertyValues2(object p1, object p2, object p3) => false;
        public dynamic SetVisibilityInAsmDisplayStates(object p1, object p2, object p3) => false;
    }
}
