// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): a part document of the stand-in host. It holds its
// feature tree (the attribute features added to it) and its extension (persist references, custom properties);
// geometry queries give empty results.
using System.Collections.Generic;
using System.Linq;
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public class PartDocClass : ModelDoc2Class, ModelDoc2, PartDoc
    {
        public PartDocClass(string pathName, bool readOnly = false) : base(pathName, (int)swDocumentTypes_e.swDocPART, readOnly)
        {
            Extension = new ModelDocExtensionClass();
        }

        public List<FeatureClass> Features { get; } = new List<FeatureClass>();

        public new Feature FirstFeature() => Features.FirstOrDefault();
        public Feature FeatureByName(string p1) => Features.FirstOrDefault(f => f.Name == p1);

        /// <summary>
        /// Adds an instance of the definition as an "Attribute" feature; null when the name is taken.
        /// </summary>
        internal AttributeClass AddAttribute(AttributeDefClass definition, object entity, string name)
        {
            if (FeatureByName(name) != null)
                return null;
            var attribute = new AttributeClass(name, entity, definition.Parameters.Keys);
            var feature = new FeatureClass(Features, name, "Attribute", attribute);
            attribute.Feature = feature;
            Features.Add(feature);
            return attribute;
        }

        public dynamic ExportToDWG2(object p1, object p2, object p3, object p4, object p5, object p6, object p7, object p8, object p9) => false;
        public object[] GetBodies2(int p1, bool p2) => new object[0];
        public dynamic GetMaterialPropertyName2(object p1, out string p2) { p2 = string.Empty; return string.Empty; }
        public double[] GetPartBox(bool p1) => null;
        public dynamic MaterialPropertyValues => null;
        public dynamic ReorderFeature(object p1, object p2) => false;
    }
}
