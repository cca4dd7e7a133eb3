/*
 * Shared helpers for construction lines: one maps a sketch point to global coordinates, the other
 * rebuilds the matching line type from a stored data string. LoadLine picks the type by the
 * string's form, checked in this order: fixed point line prefix, construction segment prefix, edge
 * line prefix, then a two-part comma string for a sketch point pair. Anything else is read as a
 * single sketch segment reference. Edge and segment lines whose reference cannot be restored come
 * back as null.
 */
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Sketches;
using System;


namespace Zenledex.Part.Geometry
{
    public static class LineFunctions
    {
        /// <summary>
        /// Moves the point from sketch space into its model's space, then applies the owning
        /// component's transform. If no component is found, the identity is used and the point
        /// stays in model coordinates.
        /// </summary>
        public static Point GetGlobalPoint(SketchPoint sketchPoint, string assemblyUid = null)
        {
            var sketch = sketchPoint.GetSketch();
            // Inverting ModelToSketchTransform gives the sketch-to-model transform.
            var gToS = sketch.ModelToSketchTransform.Invert();

            var feature = sketch.ToFeature();
            var comp = feature.GetComponentOfEntity();

            // With no direct component, the children of the assembly named by assemblyUid are
            // searched for a feature whose selection name, with the parent's select-by-ID prefix
            // and slash removed, equals this feature's name. The first match wins.
            if (comp == null)
            {
                if (AssemblyDoc.TryGetUidComponent(assemblyUid, out var parentAssembly))
                {
                    var featureName = feature.GetNameForSelection(out _);
                    var signature = $"{parentAssembly.GetSelectByIDString()}/";
                    foreach (var child in parentAssembly.GetChildren(true))
                    {
                        foreach (var childFeature in child.GetFeatures())
                        {
                            if (childFeature.GetNameForSelection(out _).Replace(signature, string.Empty).Equals(featureName, StringComparison.Ordinal))
                            {
                                comp = child;
                                break;
                            }
                        }
                        // Also leaves the outer loop once a component is found.
                        if (comp != null) break;
                    }
                }
            }

            var compTrans = comp?.Transform ?? Matrix.Identity;
            var pGlobal = sketchPoint.Position;
            pGlobal = pGlobal.Transform(gToS);
            return pGlobal.Transform(compTrans);
        }

        public static IConstructionLine LoadLine(string dataString, string assemblyUID = null, bool excludeConstrucionGeometry = true)
        {
            if (dataString == null) throw new ArgumentNullException(nameof(dataString));
            if (dataString.StartsWith("fixedPointLine"))
                return new PointLine(dataString);

            if (dataString.StartsWith(SketchSegmentForContruction.Prefix))
                return new SketchSegmentForContruction(dataString, assemblyUID);

            if (dataString.StartsWith(EdgeLine.Prefix))
            {
                var ln = new EdgeLine(dataString, assemblyUID);
                if (ln.Edge == null) return null;
                return ln;
            }

            // Exactly two comma-separated parts mark a SketchPointLine string of two hex
            // references; any other count falls through to SketchSegmentLine.
            var values = dataString.Split(',');
            if (values.Length == 2)
                return new SketchPointLine(dataString, assemblyUID);

            // excludeConstrucionGeometry is passed through, so the constructor rejects
            // construction segments when it is true.
            var segLn = new SketchSegmentLine(dataString, assemblyUID, excludeConstrucionGeometry);
            if (segLn.SketchSegment == null) return null;
            return segLn;
        }
    }
}
