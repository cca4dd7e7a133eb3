using Zenledex.Core;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Sketches;
using Zenledex.Part.Attributes;
using System;
using System.Collections.Generic;
using System.IO;

namespace Zenledex.Part {
    public abstract partial class BasePart {
        public PartAttribute PartAttribute { get; }

        /// <summary>
        /// Creates a new part from a template
        /// </summary>
        /// <param name="templatePath">Path to the template</param>
        /// <param name="name">Name of the newly created part</param>
        /// <param name="type">Type of the part (must be a defined defined 
        /// PartType enum value. Please add a new one, if the one you want does not exits)</param>
        /// <param name="assemblyUid">UID of the assembly</param>
        protected BasePart(string templatePath, string name, string type, string assemblyUid = null, string config = null) {
            if (templatePath == null) throw new ArgumentNullException(nameof(templatePath));
            if (name == null) throw new ArgumentNullException(nameof(name));
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (!File.Exists(templatePath)) throw new FileNotFoundException();
            if (!string.Equals(Path.GetExtension(templatePath), ".SLDPRT", StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("The template file is not a SolidWorks part.");

            var activeDoc = Solidworks.ActiveDoc;
            // The active document must be an assembly; any other document type fails this cast.
            var currentAssembly = (AssemblyDoc)activeDoc;
            var activeFileName = activeDoc.GetTitle();

            // The template is opened first so AddComponent can load it from memory; this switches
            // the active document, so the assembly is re-activated before the component is added.
            DocumentHandler.OpenDoc(templatePath, SolidWorks.Interop.swconst.swDocumentTypes_e.swDocPART, true,config);
            DocumentHandler.ActivateDoc(activeFileName);
            Component = currentAssembly.AddComponent(templatePath, config);


            //Manages to make independent copy from template and rename it
            if (PartSettings.MakeComponentsVirtual) {
                // A component that cannot be made virtual aborts construction; the name is only
                // assigned after the component is virtual.
                if (!Component.MakeVirtual(true, false)) {
                    throw new Exception(GenericErrorHandling.BuildExceptionMessage("Could not make component virtual.",
                        ("Component", Component.Name)));
                }
                Component.Name = name;
            }
            else {
                // The independent copy is written next to the assembly file, so the assembly must
                // already have a saved path. Example: an assembly in C:\Work with name "Plate"
                // gives C:\Work\Plate.SLDPRT.
                var path = Path.Combine(Path.GetDirectoryName(activeDoc.GetPathName()), name + ".SLDPRT");
                currentAssembly.MakeComponentIndependent(Component, path);
            }

            // The template is closed only after the component has been made virtual or
            // independent, so the component no longer points at the template file; the assembly is
            // then made active again.
            DocumentHandler.CloseDoc(templatePath);
            DocumentHandler.ActivateDoc(activeFileName);

            // Without an explicit assemblyUid, the part is tagged with the UID of the assembly it
            // was placed into.
            PartAttribute = new PartAttribute(Component, type, assemblyUid ?? currentAssembly.GetOrCreateUid());
        }

        /// <summary>
        /// Wraps a component that already exists in the assembly and reads its owner data from it,
        /// instead of creating new data.
        /// </summary>
        protected BasePart(Component component) {
            Component = component ?? throw new ArgumentNullException(nameof(component));
            PartAttribute = new PartAttribute(component);
        }

        /// <summary>
        /// Sets the dimension of the specified feature
        /// </summary>
        /// <param name="featureName">Name of feature in FeatureTree</param>
        /// <param name="paramName">Name of the parameter in the feature</param>
        /// <param name="value">Value in millimeter</param>
        /// <returns>
        /// if operation is successful
        /// </returns>
        public bool SetFeatureDimension(string featureName, string paramName, double value, bool saveDocument = false) {

            if (string.IsNullOrEmpty(featureName)) throw new ArgumentNullException(nameof(featureName));
            if (string.IsNullOrEmpty(paramName)) throw new ArgumentNullException(nameof(paramName));

            var target = Component.GetFeatureByName(featureName)?.
                GetParameter(paramName);

            bool ret;
            // A missing feature or parameter gives false rather than an exception, unlike the
            // sketch methods.
            if (target == null) ret = false;

            else if (target.GetSystemValue().EqualsRoughly(value)) ret = true;

            else ret = target.SetSystemValue(value);

            // Saving needs both the caller's request and the global setting, and it happens even
            // when the value could not be set.
            if (saveDocument && PartSettings.SaveDocumentOnCreation)
                Component.GetModelDoc().SaveDocument();

            return ret;
        }

        /// <summary>
        /// Sets the dimension of a sketch
        /// THE SPECIFIED SKETCH MUST EXIST 
        /// AS A FEATURE IN COMPONENT
        /// </summary>
        /// <param name="sketchName">Name of feature in FeatureTree</param>
        /// <param name="values">Dimensions and values, which are allowed to be negative if required.</param>
        /// <returns>
        /// if operation is successful
        /// </returns>
        public bool SetSketchDimensions(string sketchName, IReadOnlyDictionary<string, double> values, bool saveDocument = false) {

            if (string.IsNullOrEmpty(sketchName)) throw new ArgumentNullException(nameof(sketchName));
            if (values == null) throw new ArgumentNullException(nameof(values));

            // The sketch manager belongs to the active document, which is expected to be the
            // assembly holding this component.
            var sketchManager = Solidworks.ActiveDoc.GetSketchManager();
            var sketch = GetSketch(sketchName);
            // Database input is switched off while the dimensions are set and switched back on
            // afterwards. If SetDimensions throws, it stays off, because nothing restores it.
            sketchManager.AddToDB = false;
            var ret = sketch.SetDimensions(values);
            sketchManager.AddToDB = true;

            if (saveDocument && PartSettings.SaveDocumentOnCreation)
                Component.GetModelDoc().SaveDocument();

            return ret;
        }

        /// <summary>
        /// Sets the dimension of a sketch
        /// THE SPECIFIED SKETCH MUST EXIST 
        /// AS A FEATURE IN COMPONENT
        /// </summary>
        /// <param name="sketchName">Name of feature in FeatureTree</param>
        /// <param name="dimensionName">Name of the dimension</param>
        /// <param name="dimensionValue">Value of the dimension</param>
        /// <returns>
        /// if operation is successful
        /// </returns>
        public bool SetSketchDimensions(string sketchName,string dimensionName, double dimensionValue, bool saveDocument = false) {

            if (string.IsNullOrEmpty(sketchName)) throw new ArgumentNullException(nameof(sketchName));
            if (string.IsNullOrEmpty(dimensionName)) throw new ArgumentNullException(nameof(dimensionName));
            var ret = GetSketch(sketchName).SetDimension(dimensionName, dimensionValue);

            if (saveDocument && PartSettings.SaveDocumentOnCreation)
                Component.GetModelDoc().SaveDocument();

            return ret;
        }

        public void SetOwner(string name, string type, string assemblyUid) {
            PartAttribute.SetOwner(name, type, assemblyUid);
        }

        /// <summary>
        /// Throws instead of returning null, so both SetSketchDimensions overloads fail loudly on
        /// an unknown sketch name.
        /// </summary>
        private Sketch GetSketch(string sketchName) {
            var target = Component.GetFeatureByName(sketchName)?.
                GetAsSpecificFeature<Sketch>();
            if (target == null) throw new ArgumentException(
                $"Component {Component.Name} has no Sketch named {sketchName}");
            return target;
        }

        public Component CopyComponent(string customName) {

            if (string.IsNullOrEmpty(customName))
                throw new ArgumentException("Custom name is not optional", nameof(customName));

            var activeDoc = Solidworks.ActiveDoc;
            var currentAssembly = (AssemblyDoc)activeDoc;

            var componentPath = Component.GetPathName();
            var copyComponent = currentAssembly.AddComponent(componentPath);

            // In virtual mode the copy gets a "Copy of " file name with the custom name beside the
            // source file, e.g. Plate.SLDPRT copied as "Plate2" becomes Copy of Plate2.SLDPRT, and the
            // custom name is also applied as the
            // component name. Otherwise, the custom name is used as the file name next to the
            // assembly.
            if (PartSettings.MakeComponentsVirtual) {
                var path = copyComponent.GetPathName();

                path = Path.Combine(Path.GetDirectoryName(path), "Copy of " + customName + Path.GetExtension(path));
                currentAssembly.MakeComponentIndependent(copyComponent, path);
                copyComponent.Name = customName;
            }
            else {
                var path = Path.Combine(Path.GetDirectoryName(activeDoc.GetPathName()), customName + ".SLDPRT");
                currentAssembly.MakeComponentIndependent(copyComponent, path);
            }
            // The copy gets its own part id, so it is not mistaken for the original.
            PartAttribute.ChangePartId(copyComponent);

            return copyComponent;
        }
    }
}
