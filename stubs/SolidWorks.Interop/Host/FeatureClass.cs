// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): a feature in a stand-in document's feature tree, with
// its name, type name and specific object (e.g. an attribute). It is never suppressed and has no geometry.
using System.Collections.Generic;

namespace SolidWorks.Interop.sldworks
{
    public class FeatureClass : Feature, Entity
    {
        private readonly List<FeatureClass> tree;
        private readonly object specific;
        private readonly string typeName;

        internal FeatureClass(List<FeatureClass> tree, string name, string typeName, object specific)
        {
            this.tree = tree;
            Name = name;
            this.typeName = typeName;
            this.specific = specific;
        }

        public string Name { get; set; }
        public dynamic Description { get; set; }
        public dynamic GetTypeName() => typeName;
        public dynamic GetTypeName2() => typeName;
        public dynamic GetSpecificFeature() => specific;
        public dynamic GetSpecificFeature2() => specific;
        public Feature GetNextFeature()
        {
            int index = tree.IndexOf(this);
            return index >= 0 && index + 1 < tree.Count ? tree[index + 1] : null;
        }
        /// <summary>
        /// One false for every call, whatever configurations are asked for, while the host gives
        /// one value per configuration named.
        /// </summary>
        public dynamic IsSuppressed2(object p1, object p2) => new[] { false };
        /// <summary>
        /// Changes nothing: the feature stays unsuppressed even though true is returned.
        /// </summary>
        public dynamic SetSuppression2(object p1, object p2, object p3) => true;
        public dynamic GetNameForSelection(out string p1) { p1 = "ATTRIBUTE"; return Name; }
        public bool ModifyDefinition(object p1, ModelDoc2 p2, Component2 p3) => false;
        public dynamic GetChildren() => null;
        public dynamic GetDefinition() => null;
        public int GetErrorCode2(out bool p1) { p1 = false; return 0; }
        public dynamic GetFaces() => null;
        public Feature GetFirstSubFeature() => null;
        public dynamic GetNextSubFeature() => null;
        public dynamic GetOwnerFeature() => null;
        public dynamic GetParents() => null;
        public Dimension Parameter(string p1) => null;
        public dynamic Select2(object p1, object p2) => false;
        public dynamic SetUIState(int p1, bool p2) => true;

        // Entity
        public dynamic FindAttribute(AttributeDef p1, int p2) => null;
        public Component2 GetComponent() => null;
        public dynamic GetSafeEntity() => this;
        public dynamic IsSafe => true;
        public bool Select4(bool p1, SelectData p2) => false;

        internal void Remove() => tree.Remove(this);
    }
}
