// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): the extension of a stand-in document. It hands out
// persist references for the objects it is asked about and holds the custom properties of each configuration
// ("" for the document's own); it selects an assembly's components by name; other selection and rebuild calls do
// nothing.
using System;
using System.Collections.Generic;

namespace SolidWorks.Interop.sldworks
{
    public class ModelDocExtensionClass : ModelDocExtension
    {
        private readonly List<object> referenced = new List<object>();
        private readonly Dictionary<string, CustomPropertyManagerClass> properties = new Dictionary<string, CustomPropertyManagerClass>();
        private readonly ModelDoc2Class document;

        public ModelDocExtensionClass(ModelDoc2Class document) => this.document = document;

        /// <summary>
        /// Not the host's persistent id: the reference is the 4-byte form of the object's 1-based
        /// position in this extension's list. The first object asked about gives the bytes of 1,
        /// and a reference is only valid for this instance.
        /// </summary>
        public byte[] GetPersistReference3(object p1)
        {
            int index = referenced.IndexOf(p1);
            if (index < 0)
            {
                referenced.Add(p1);
                index = referenced.Count - 1;
            }
            return BitConverter.GetBytes(index + 1);
        }

        public dynamic GetObjectByPersistReference3(byte[] p1, out int p2)
        {
            int index = p1 != null && p1.Length == 4 ? BitConverter.ToInt32(p1, 0) - 1 : -1;
            bool found = index >= 0 && index < referenced.Count;
            p2 = found ? 0 : 1;
            return found ? referenced[index] : null;
        }

        public CustomPropertyManager this[string index]
        {
            get
            {
                if (!properties.TryGetValue(index, out var manager))
                    properties[index] = manager = new CustomPropertyManagerClass();
                return manager;
            }
        }

        /// <summary>
        /// CustomPropertyManager[configuration] as the interop gives it: the manager of that configuration.
        /// </summary>
        public dynamic CustomPropertyManager => this;

        public dynamic BreakAllExternalFileReferences2(params object[] args) => false;
        public dynamic ChangeSketchPlane(params object[] args) => false;
        public bool DeleteSelection2(int p1) => false;
        public dynamic ForceRebuildAll() => true;
        public dynamic GetCorresponding2(object p1) => null;
        public dynamic GetCorrespondingEntity2(object p1) => null;
        public double[] GetMassProperties2(int p1, out int p2, bool p3) { p2 = 0; return null; }
        public dynamic GetUserPreferenceDouble(object p1, object p2) => 0.0;
        public dynamic GetUserPreferenceInteger(object p1, object p2) => 0;
        public dynamic GetUserPreferenceString(object p1, object p2) => string.Empty;
        public dynamic GetUserPreferenceToggle(object p1, object p2) => false;
        public dynamic MoveOrCopy(object p1, object p2, object p3, object p4, object p5, object p6, object p7, object p8, object p9) => null;
        public bool ReorderFeature(string p1, string p2, int p3) => false;
        public bool SaveAs(string p1, int p2, int p3, object p4, ref int p5, ref int p6) => false;
        public bool SelectByID2(string p1, string p2, double p3, double p4, double p5, bool p6, int p7, object p8, int p9)
        {
            // Selects only an assembly's components, found by name; every other selection type and
            // the coordinates are ignored, unlike the host, which selects any named entity.
            var component = p2 == "COMPONENT" ? (document as AssemblyDocClass)?.GetComponentByName(p1) : null;
            return component != null && ((SelectionMgrClass)document.SelectionManager).Select(component, p6, p7);
        }
        public dynamic SetUserPreferenceDouble(object p1, object p2, object p3) => false;
        public dynamic SetUserPreferenceInteger(object p1, object p2, object p3) => false;
        public dynamic SetUserPreferenceString(object p1, object p2, object p3) => false;
        public dynamic SetUserPreferenceToggle(object p1, object p2, object p3) => false;
    }
}
