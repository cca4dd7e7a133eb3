// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): an attribute definition of the stand-in host. It keeps its
// parameters; its instances go into the feature tree of a stand-in part or assembly document.
using System.Collections.Generic;

namespace SolidWorks.Interop.sldworks
{
    public class AttributeDefClass : AttributeDef
    {
        internal AttributeDefClass(string name) => Name = name;

        public string Name { get; }
        public bool Registered { get; private set; }
        public Dictionary<string, int> Parameters { get; } = new Dictionary<string, int>();

        /// <summary>
        /// Parameters can only be added before Register.
        /// </summary>
        public bool AddParameter(string p1, int p2, double p3, int p4)
        {
            if (Registered || Parameters.ContainsKey(p1))
                return false;
            Parameters[p1] = p2;
            return true;
        }

        public bool Register() => !Registered && (Registered = true);

        /// <summary>
        /// Adds an instance to a stand-in part document's feature tree; other documents hold no features.
        /// </summary>
        public dynamic CreateInstance5(ModelDoc2 p1, object p2, string p3, int p4, int p5) =>
            (p1 as PartDocClass)?.AddAttribute(this, p2, p3) ?? (p1 as AssemblyDocClass)?.AddAttribute(this, p2, p3);
    }
}
