// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): an open document of the stand-in host. It holds its path,
// title and type, its feature tree (the attribute features added to it), its selection and its model-view manager; model
// queries give empty results.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public class ModelDoc2Class : ModelDoc2
    {
        private readonly int type;

        public ModelDoc2Class(string pathName, int type, bool readOnly = false)
        {
            PathName = pathName;
            this.type = type;
            ReadOnly = readOnly;
        }

        public string PathName { get; }
        public bool ReadOnly { get; }
        public List<FeatureClass> Features { get; } = new List<FeatureClass>();

        /// <summary>
        /// Gives only the attribute features added through AddAttribute, whereas a host document's
        /// tree also starts with its default features, such as the origin and planes.
        /// </summary>
        public Feature FirstFeature() => Features.FirstOrDefault();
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

        public string GetPathName() => PathName;
        /// <summary>
        /// Always the file name with its extension; the host's title can drop the extension,
        /// depending on the Windows setting for known file types.
        /// </summary>
        public string GetTitle() => Path.GetFileName(PathName);
        public new int GetType() => type;
        public dynamic IsOpenedReadOnly() => ReadOnly;
        public dynamic IsOpenedViewOnly() => false;
        public dynamic GetBlockingState() => (int)swBlockingStates_e.swNoBlock;
        public dynamic ActivateSelectedFeature() => default;
        public ModelView ActiveView { get; set; } = new ModelViewClass();
        public dynamic AddDimension2(object p1, object p2, object p3) => default;
        public dynamic AddHorizontalDimension2(object p1, object p2, object p3) => default;
        public dynamic AddVerticalDimension2(object p1, object p2, object p3) => default;
        public dynamic BlankRefGeom() => default;
        public dynamic BlankSketch() => default;
        public dynamic ClearSelection2(bool p1) { (SelectionManager as SelectionMgrClass)?.Clear(); return true; }
        public ConfigurationManager ConfigurationManager { get; set; }
        public dynamic EditCopy() => default;
        public dynamic EditRebuild3() => default;
        public dynamic EditSketch() => default;
        public dynamic EditSuppress2() => default;
        public dynamic EditUndo2(object p1) => default;
        public dynamic EditUnsuppress2() => default;
        public ModelDocExtension Extension { get; set; }
        public FeatureManager FeatureManager { get; set; } = new FeatureManagerClass();
        public dynamic ForceRebuild3(bool p1) => default;
        public Configuration GetConfigurationByName(string p1) => default;
        public dynamic GetConfigurationCount() => default;
        public object[] GetConfigurationNames() => default;
        public dynamic GetEquationMgr() => default;
        public dynamic GetUserUnit(object p1) => default;
        public dynamic HideComponent2() => default;
        public dynamic LengthUnit { get; set; }
        public double[] MaterialPropertyValues { get; set; }
        public dynamic ModelViewManager { get; set; } = new ModelViewManagerClass();
        public dynamic Paste() => default;
        /// <summary>
        /// Saves nothing, leaves both error codes untouched and returns false.
        /// </summary>
        public bool Save3(int p1, ref int p2, ref int p3) => default;
        public SelectionMgr SelectionManager { get; set; } = new SelectionMgrClass();
        public dynamic ShowComponent2() => default;
        public dynamic ShowConfiguration2(object p1) => default;
        public dynamic SketchAddConstraints(object p1) => default;
        public dynamic SketchManager { get; set; }
        public dynamic UnBlankRefGeom() => default;
        public dynamic UnblankSketch() => default;
        public dynamic ViewZoomToSelection() => default;
    }
}
