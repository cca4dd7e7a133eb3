// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): an assembly document of the stand-in host. It holds its
// path, title and the components put into it; geometry and editing calls give empty results.
using System.Collections.Generic;
using System.Linq;
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public class AssemblyDocClass : ModelDoc2Class, ModelDoc2, AssemblyDoc
    {
        public AssemblyDocClass(string pathName, bool readOnly = false) : base(pathName, (int)swDocumentTypes_e.swDocASSEMBLY, readOnly)
        {
            Extension = new ModelDocExtensionClass(this);
            LengthUnit = (int)swLengthUnit_e.swMM;
            Root = new ComponentClass(this, System.IO.Path.GetFileNameWithoutExtension(pathName));
        }

        /// <summary>
        /// The root component: the edit target while no component is being edited.
        /// </summary>
        public ComponentClass Root { get; }

        public List<Component2> Components { get; } = new List<Component2>();

        public object[] GetComponents(bool p1) => Components.Cast<object>().ToArray();
        public Component2 GetComponentByName(string p1) => Components.FirstOrDefault(c => c.Name2 == p1);
        /// <summary>
        /// Adds nothing and gives null in this stub, unlike SolidWorks, which inserts the file as a
        /// component and returns it.
        /// </summary>
        public dynamic AddComponent5(string p1, int p2, object p3, bool p4, string p5, int p6, int p7, int p8) => null;
        /// <summary>
        /// Creates no mate and gives null with an error code of 0, unlike SolidWorks, which adds a
        /// mate between the selected entities and returns it.
        /// </summary>
        public Mate2 AddMate5(int p1, int p2, bool p3, double p4, double p5, double p6, double p7, double p8, double p9, double p10, double p11, bool p12, bool p13, int p14, out int p15)
        {
            p15 = 0;
            return null;
        }
        public bool CompConfigProperties5(int p1, int p2, bool p3, bool p4, string p5, bool p6, bool p7) => false;
        public dynamic DissolveSubAssembly() => false;
        public dynamic EditAssembly() => default;
        public dynamic EditPart2(bool p1, bool p2, ref int p3) => default;
        public dynamic EnableAssemblyRebuild { get; set; } = true;
        public dynamic ExitIsolate() => false;
        public dynamic FixComponent() => default;
        /// <summary>
        /// Gives null, unlike SolidWorks, which returns the assembly's bounding box corners.
        /// </summary>
        public double[] GetBox(int p1) => null;
        public dynamic GetEditTarget() => this;
        public dynamic GetEditTargetComponent() => Root;
        public dynamic InsertNewVirtualAssembly(out Component2 p1)
        {
            p1 = null;
            return default;
        }
        public dynamic InsertNewVirtualPart(object p1, out Component2 p2)
        {
            p2 = null;
            return default;
        }
        public dynamic Isolate() => false;
        public bool MakeIndependent(string p1) => false;
        public dynamic ReorganizeComponents(object p1, object p2) => false;
        public bool ReplaceComponents2(string p1, string p2, bool p3, int p4, bool p5) => false;
        public dynamic ResolveAllLightWeightComponents(bool p1) => default;
        public dynamic SetComponentTransparent(bool p1) => default;
        public dynamic SetIsolateVisibility(object p1) => default;
        public dynamic UnfixComponent() => default;
    }
}
