/*
 * Wraps a SolidWorks part document and forwards calls to it: body and feature lookup, feature
 * reordering, material name and colour values, and DXF flat-pattern export. Raw results are passed
 * through the Body, Feature and ModelDoc converters, and the explicit ModelDoc cast goes through
 * ToModelDoc.
 */
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Entities;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System;
using System.Collections.Generic;
using Feature = Zenledex.Core.Wrapper.Entities.Feature;

namespace Zenledex.Core.Wrapper
{
    public sealed class PartDoc : IWrapper, IHasConverter<PartDoc>
    {
        #region IWrapper impl

        object IWrapper.Data
        {
            get => partDoc;
            set => partDoc = (SolidWorks.Interop.sldworks.PartDoc)value;
        }

        IConverter<PartDoc> IHasConverter<PartDoc>.GetConverter()
        {
            return Converter;
        }

        #endregion

        /// <summary>
        /// Raw part document assigned through the IWrapper Data setter and read by every member
        /// below.
        /// </summary>
        internal SolidWorks.Interop.sldworks.PartDoc partDoc;

        public ModelDoc ToModelDoc()
        {
            return ModelDoc.Converter.Convert(partDoc);
        }

		public MaterialPropertyValues MaterialPropertyValues
		{
			get
			{
                // The nine values are read by fixed position, so the array must hold at least nine
                // entries or an IndexOutOfRangeException is thrown.
                double[] propertyValues = partDoc.MaterialPropertyValues;
				return new MaterialPropertyValues
				{
					Red = propertyValues[0],
					Green = propertyValues[1],
					Blue = propertyValues[2],
					Ambient = propertyValues[3],
					Diffuse = propertyValues[4],
					Specular = propertyValues[5],
					Shininess = propertyValues[6],
					Transparency = propertyValues[7],
					Emission = propertyValues[8]
				};
			}
        }
        
        public static explicit operator ModelDoc(PartDoc document)
        {
            return document.ToModelDoc();
        }

        public IEnumerable<Body> GetBodies(swBodyType_e bodyType, bool visibleOnly = false)
        {
            // The returned object is cast to object[], and each element is wrapped by Body's
            // converter.
            return Body.Converter.Convert((object[])partDoc.GetBodies2((int)bodyType, visibleOnly));
        }

        public Feature GetFeatureByName(string name)
        {
            return Feature.Converter.Convert(partDoc.FeatureByName(name));
        }

        public bool ReorderFeature(string featureName, string targetFeatureName)
        {
            return partDoc.ReorderFeature(featureName, targetFeatureName);
        }

        public string GetMaterialName(string configName="default")
        {
            // The database name from the out parameter is discarded. Only the material name is
            // returned, for the given configuration, or "default" if none is given.
            return partDoc.GetMaterialPropertyName2(configName, out string database);
        }

        public bool ExportAsDXF(string fileName, DxfExportOptions options)
        {
            // Appends .dxf unless the name already ends with it in any letter case: "plate"
            // becomes "plate.dxf", and "plate.DXF" stays as is.
            var dxfFileName = fileName.EndsWith(".dxf", StringComparison.OrdinalIgnoreCase) ? fileName : fileName + ".dxf";
            // The source path comes from the same document viewed as ModelDoc2.
            var modelPathName = ((ModelDoc2)partDoc).GetPathName();

            Solidworks.SwApp.GetUserPreferenceIntegerValue(0);
            Solidworks.SwApp.GetUserPreferenceToggle(8);
            Solidworks.SwApp.GetUserPreferenceToggle(21);
            Solidworks.SwApp.GetUserPreferenceToggle(400);
            Solidworks.SwApp.GetUserPreferenceIntegerValue(253);
            Solidworks.SwApp.GetUserPreferenceToggle(484);

            var result = partDoc.ExportToDWG2(
            // 1. sFileName: absolute path of .dxf output file
            // 2. sModelPathName: source file that is converted
            // 3. swExportToDWG_e.swExportToDWG_ExportSheetMetal: export the sheet metal flat pattern
            // 4. true: export to a single file
            // 5. null: default alignment
            // 6. false: x direction not flipped
            // 7. false: y direction not flipped
            // 8. bitmask: sheet metal options
            // 9. null: no views
            dxfFileName, modelPathName, (int)swExportToDWG_e.swExportToDWG_ExportSheetMetal, true, null, false, false, options.GetBitMask(), null);

            // The export call's boolean result is returned unchecked.
            return result;
        }

        internal static IConverter<PartDoc> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.PartDoc, PartDoc>();
    }
}
