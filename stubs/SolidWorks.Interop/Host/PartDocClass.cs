// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): a part document of the stand-in host. It holds its
// extension (persist references, custom properties) and the bodies it is given; other geometry queries give empty results.
using System.Collections.Generic;
using System.Linq;
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public class PartDocClass : ModelDoc2Class, ModelDoc2, PartDoc
    {
        public PartDocClass(string pathName, bool readOnly = false) : base(pathName, (int)swDocumentTypes_e.swDocPART, readOnly)
        {
            Extension = new ModelDocExtensionClass(this);
        }

        public dynamic ExportToDWG2(object p1, object p2, object p3, object p4, object p5, object p6, object p7, object p8, object p9) => false;
        public List<Body2> Bodies { get; } = new List<Body2>();
        public object[] GetBodies2(int p1, bool p2) => Bodies.ToArray<object>();
        public dynamic GetMaterialPropertyName2(object p1, out string p2) { p2 = string.Empty; return string.Empty; }
        public double[] GetPartBox(bool p1) => null;
        public dynamic MaterialPropertyValues => null;
        public dynamic ReorderFeature(object p1, object p2) => false;
    }
}
