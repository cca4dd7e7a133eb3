/*
 * Wraps a plate part component (an extruded or sheet-metal solid) and reads or changes its
 * geometry through the body's bounding box and its features. The size getters use the extents of
 * the bounds: thickness along Z, length along Y and width along X, with sheet-metal data taking
 * part when the component has sheet-metal features. Sheet conversion and DXF export need the
 * part's own document, so they remember the active document, activate the part's document, work on
 * it, close it and then reactivate the remembered document.
 */
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Part.Beams;
using Zenledex.Part.Beams.Bent;
using Zenledex.Part.NewBeam;
using SolidWorks.Interop.swconst;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.Part
{
    /// <summary>
    /// Is a <see cref="Part"/> that is a sheet metal or an extrusion
    /// </summary>
    public class Plate : BasePart
    {
        /// <summary>
        /// Reads the type string kept in the part attribute, so it reflects whatever the
        /// constructor or the component stored there.
        /// </summary>
        public string Type => PartAttribute.Type;

        public Plate(string templatePath, string name, string type, string assemblyUID = null) : 
            base(templatePath, name, type, assemblyUID, null)
        { }

        /// <summary>
        /// Creates a <see cref="Plate"/> from a <see cref="Component"/>
        /// </summary>
        /// <param name="component"></param>
        /// <exception cref="ArgumentException">If the given <see cref="Component"/> is not a <see cref="Plate"/></exception>
        public Plate(Component component) : base(component) { }

        /// <summary>
        /// A component counts as a plate only when it carries the KlPart feature and none of the
        /// three beam checks match it; without KlPart it returns false before any beam check runs.
        /// </summary>
        public static bool CheckIsPlate(Component component)
        {
            var kl_part = component.GetFeatureByName("KlPart");
            if(kl_part == null)
                return false;

            return !Beam.CheckIsBeam(component) && !BentBeam.CheckIsBentBeam(component) &&
                   !BeamUtility.IsNewBentBeam(component);

        }

        /// <summary>
        /// Converts a plate to a sheet metal plate
        /// </summary>
        public void ConvertToSheet()
        {
            // The title of the active document is captured before switching so the last
            // ActivateDoc call can return to it after the part document is closed.
            var beforeActiveDoc = Core.Solidworks.ActiveDoc;
            var docTit = Component.GetModelDoc();
            var beforeTit = beforeActiveDoc.GetTitle();
            string docTitle = docTit.GetTitle();
            var newActive = DocumentHandler.ActivateDoc(docTitle, true);


            PartDoc part = (PartDoc)newActive;
            SelectData selDat = SelectionManager.CreateSelectData((int)swSelectType_e.swSelFACES);
            FeatureManager featMgr = newActive.GetFeatureManager();

            // Each solid body is converted on its own: its thickness is the Z extent of its
            // bounds, and the face hit from the point (0, 0, minimum Z) looking along -Z is
            // selected as the base face. For bounds from Z 0 to Z 0.005, the thickness passed to
            // SimpleConvertToSheetMetal is 0.005.
            var bodies = part.GetBodies(swBodyType_e.swSolidBody);
            Vector into = new Vector(0, 0, -1);
            foreach(var body in bodies)
            {
                var temp = body.GetBounds();
                Point pMin = temp.min;
                double value = Math.Abs(temp.max.Z - pMin.Z);
                Point pZMin = new Point(0, 0, pMin.Z);
                body.GetFace(pZMin, into).Select(false, selDat);
                featMgr.SimpleConvertToSheetMetal(value, true);
            }
            DocumentHandler.CloseDoc(docTitle);
            DocumentHandler.ActivateDoc(beforeTit);
        }

        /// <summary>   
        /// Returns the thickness of the <see cref="Plate"/> as x
        /// </summary>
        /// <returns></returns>
        public double GetThickness()
        {
            var temp = Component.GetBody().GetBounds();
            var min = temp.min;
            var max = temp.max;
            var List = Component.GetSheetMetalFeatures().ToList();
            // The sheet-metal thickness is used only when the first sheet-metal feature returns
            // the success code 0. Otherwise the result falls back to the Z extent of the bounds,
            // so min Z -2 and max Z 3 give 5.
            if (List.Count > 0)
            {
                if (List.First().TryGetSheetThickness(out double a) == 0)
                    return a;

            }

            return Math.Abs(max.Z - min.Z);
        }

        /// <summary>
        /// Returns the length of a <see cref="Plate"/> in y-direction
        /// </summary>
        /// <returns></returns>
        public double GetLength()
        {
            var temp = Component.GetBody().GetBounds();
            var min = temp.min;
            var max = temp.max;

            // For a sheet-metal part, suppressed features whose name contains Flat-Pattern are
            // unsuppressed so the bounds can be read in that state, then suppressed again before
            // returning. Only the features this method unsuppressed are restored, so features that
            // were already active stay as they were.
            if (Component.GetSheetMetalFeatures().ToList().Count > 0)
            {
                var featList = Component.GetFeatures().Where(feat => feat.Name.Contains("Flat-Pattern"));
                var filteredList = new List<Feature>();
                foreach (var feature in featList)
                {
                    if (feature.IsSuppressed())
                    {
                        filteredList.Add(feature);
                        feature.SetSuppression(false);
                    }
                }
                if (filteredList.Count > 0)
                {
                    var tempBody = Component.GetBody().GetBounds();
                    var sMin = tempBody.min;
                    var sMax = tempBody.max;
                    var x = Math.Abs(sMax.Z - sMin.Z);
                    var y = Math.Abs(sMax.Y - sMin.Y);
                    var z = Math.Abs(sMax.X - sMin.X);
                    foreach (var feature in filteredList)
                    {
                        feature.SetSuppression(true);
                    }
                    
                    return y;
                }
            }

            // Without sheet-metal features, or when no Flat-Pattern feature was suppressed, the
            // length is the Y extent of the bounds read at the start.
            return Math.Abs(max.Y - min.Y);
        }

        /// <summary>
        /// Returns the width of the <see cref="Plate"/> as x
        /// </summary>
        /// <returns></returns>
        public double GetWidth()
        {
            var temp = Component.GetBody().GetBounds();
            var min = temp.min;
            var max = temp.max;
            
            // Uses the same temporary unsuppress-and-restore steps as GetLength. The bounds read
            // at the start are used when there is no sheet-metal feature or no suppressed
            // Flat-Pattern feature.
            if (Component.GetSheetMetalFeatures().ToList().Count > 0)
            {
                var featList = Component.GetFeatures().Where(feat => feat.Name.Contains("Flat-Pattern"));
                var filteredList = new List<Feature>();
                foreach (var feature in featList)
                {
                    if (feature.IsSuppressed())
                    {
                        
                        filteredList.Add(feature);
                        feature.SetSuppression(false);
                    }
                }
                if (filteredList.Count > 0)
                {
                    var tempBody = Component.GetBody().GetBounds();
                    var sMin = tempBody.min;
                    var sMax = tempBody.max;
                    var x = Math.Abs(sMax.Z - sMin.Z);
                    var y = Math.Abs(sMax.Y - sMin.Y);
                    var z = Math.Abs(sMax.X - sMin.X);
                    foreach (var feature in filteredList)
                    {
                        feature.SetSuppression(true);
                    }

                    return x;
                }

            }

            return Math.Abs(max.X - min.X);
        }

        /// <summary>
        /// Sets the thickness of the <see cref="Plate"/>
        /// </summary>
        /// <param name="thickness"></param>
        public void SetThickness(double thickness)
        {
            // Any nonzero return code counts as a failure. Failures from extrusion and sheet-metal
            // features are counted together and reported as one warning instead of stopping at the
            // first one.
            int unsuccessful = 0;

            foreach (var feature in Component.GetExtrusionFeatures())
            {
                if (feature.SetExtrudeThickness(thickness, Component) != 0)
                { unsuccessful++; }
            }

            foreach (var feature in Component.GetSheetMetalFeatures())
            {
                if (feature.SetSheetThickness(thickness, Component) != 0)
                { unsuccessful++; }
            }

            if (unsuccessful > 0)
                LogService.Warn($"Failed to set {unsuccessful} " + "extrusion features to a new thickness", typeof(Plate), nameof(SetThickness));
        }

        /// <summary>
        /// Exports the <see cref="Plate"/> as a DXF file
        /// </summary>
        /// <param name="exportPath"></param>
        /// <param name="options"></param>
        public void ExportAsDxf(string exportPath, DxfExportOptions options)
        {
            var beforeActiveDoc = Core.Solidworks.ActiveDoc;
            var docTit = Component.GetModelDoc();
            // The extension check ignores case, so out becomes out.dxf while OUT.DXF is kept as
            // given.
            string finalPath = exportPath.EndsWith(".dxf", StringComparison.OrdinalIgnoreCase) ? exportPath : exportPath + ".dxf";
            var beforeTit = beforeActiveDoc.GetTitle();
            string docTitle = docTit.GetTitle();
            var newActive = DocumentHandler.ActivateDoc(docTitle);
            var part = (PartDoc)newActive;
            part.ExportAsDXF(finalPath, options);
            DocumentHandler.CloseDoc(docTitle);
            DocumentHandler.ActivateDoc(beforeTit);
        }
    }
}
