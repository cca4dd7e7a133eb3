/*
 * Creates a coincident sketch relation between a point in one sketch and a point in the same
 * sketch or another one, finding each point by approximate position, and can rewrite the stored
 * sketch identifiers when component names change. CreateRelation opens the first sketch for
 * editing if no sketch is active, finds both points and adds the relation through
 * Sketch.AddRelation. Once the sketch may have been opened, it calls Cleanup on every exit.
 * ReplaceComponentPaths changes the two identifiers that CreateRelation selects by, so it has to
 * run before CreateRelation for a rename to apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Entities;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Wrapper.Sketches
{
    public class CoincidentPoints : IRelation
    {
        internal CoincidentPoints(string sketchId, Point pointParams, string extSketchId, Point extPointParams)
        {
            this.sketchId       = sketchId ?? throw new ArgumentNullException(nameof(sketchId));
            this.pointParams    = pointParams;
            this.extSketchId    = extSketchId ?? throw new ArgumentNullException(nameof(extSketchId));
            this.extPointParams = extPointParams;
        }

        public SketchRelation CreateRelation()
        {
            ModelDoc modelDoc = Solidworks.ActiveDoc;
            if (modelDoc == null)
            {
                throw new LoggedException("There is no active model document.");
            }

            Sketch sketch       = modelDoc.GetSketchManager().ActiveSketch;
            // Records whether this method opened the sketch itself, so Cleanup only undoes an
            // editing state that this method created.
            bool   sketchWasActive = true;

            // Called before every return or throw once the sketch may have been opened. It clears
            // the selection, calls EditSketch again and, in an assembly, goes back to assembly
            // editing. It does nothing when a sketch was already active.
            void Cleanup()
            {
                if (!sketchWasActive)
                {
                    modelDoc.ClearSelection();
                    modelDoc.EditSketch();

                    if (modelDoc.GetDocumentType() == swDocumentTypes_e.swDocASSEMBLY)
                    {
                        ((AssemblyDoc) modelDoc).EditAssembly();
                    }
                }
            }

            // With no active sketch, the target is selected by id and opened. A failed selection
            // throws before anything needs undoing, so Cleanup is not called.
            if (sketch == null)
            {
                sketchWasActive = false;
                if (!SelectionManager.SelectById(sketchId, "SKETCH"))
                {
                    throw new LoggedException($"Failed to select sketch \"{sketchId}\".");
                }

                modelDoc.EditSketch();
                sketch = modelDoc.GetSketchManager().ActiveSketch;
            }
            else
            {
                // An already active sketch must be the requested one, compared ordinally by
                // selection name. Any other active sketch is an error and is left as it is.
                string name = sketch.ToFeature().GetNameForSelection(out string _);
                if (!sketchId.Equals(name, StringComparison.Ordinal))
                {
                    throw new LoggedException("There is another active sketch.");
                }
            }

            // Takes the first point whose position roughly equals the stored one. If several
            // points fall within tolerance, the earliest in the point list wins.
            SketchPoint point = sketch.GetSketchPoints().FirstOrDefault(p => p.Position.EqualsRoughly(pointParams));

            if (point == null)
            {
                Cleanup();
                throw new LoggedException($"Could not find sketch point {pointParams} in sketch \"{sketchId}\".");
            }

            Sketch extSketch;
            // A relation within one sketch reuses the open sketch. Otherwise the external sketch
            // is selected by id and read back as the first selected object.
            if (extSketchId.Equals(sketchId, StringComparison.Ordinal))
            {
                extSketch = sketch;
            }
            else
            {
                if (!SelectionManager.SelectById(extSketchId, "SKETCH"))
                {
                    Cleanup();
                    throw new LoggedException($"Failed to select sketch \"{extSketchId}\".");
                }

                extSketch = SelectionManager.GetSelectedObject<Feature>(1).GetAsSpecificFeature<Sketch>();
            }

            SketchPoint extPoint = extSketch.GetSketchPoints().FirstOrDefault(p => p.Position.EqualsRoughly(extPointParams));

            if (extPoint == null)
            {
                Cleanup();
                throw new LoggedException($"Could not find sketch point {extPointParams} in sketch \"{extSketchId}\".");
            }

            // The relation is added to the first sketch using both underlying SolidWorks points. A
            // SolidworksException from Sketch.AddRelation is wrapped in a LoggedException naming
            // both sketches, after Cleanup has run.
            var obj = new[] {point.swSketchPoint, extPoint.swSketchPoint};
            try
            {
                SketchRelation relation = sketch.AddRelation(swConstraintType_e.swConstraintType_COINCIDENT, obj);
                Cleanup();
                return relation;
            }
            catch (SolidworksException ex)
            {
                Cleanup();
                throw new LoggedException($"Failed to create coincident relation between sketch points in \"{sketchId}\" and \"{extSketchId}\".", ex);
            }
        }

        public void ReplaceComponentPaths(Dictionary<string, string> componentNames)
        {
            // Ids with fewer than two '@' separators are returned unchanged. Middle parts are
            // split at their last '-': the prefix is looked up and the suffix kept. The last part
            // is looked up whole. Example: "Sketch1@Comp-1@Assem" with {"Comp":"New"} becomes
            // "Sketch1@New-1@Assem"; names not in the map stay as they are.
            string ProcessId(string id)
            {
                string[] parts = id.Split('@');
                if (parts.Length < 3)
                {
                    return id;
                }

                for (int i = 1; i != parts.Length; ++i)
                {
                    if (i == parts.Length - 1)
                    {
                        if (componentNames.TryGetValue(parts[i], out string replacedName))
                        {
                            parts[i] = replacedName;
                        }
                    }
                    else
                    {
                        int    idx = parts[i].LastIndexOf('-');
                        string name = parts[i].Substring(0, idx);
                        if (!componentNames.TryGetValue(name, out string replacedName))
                        {
                            continue;
                        }

                        string docInstIdStr = parts[i].Substring(idx);
                        parts[i] = replacedName + docInstIdStr;
                    }
                }

                return parts.Aggregate((acc, next) => $"{acc}@{next}");
            }

            if (componentNames == null)
            {
                throw new ArgumentNullException(nameof(componentNames));
            }

            sketchId    = ProcessId(sketchId);
            extSketchId = ProcessId(extSketchId);
        }

        /// <summary>
        /// True when extSketchId contains '@', the separator that ProcessId treats as a path
        /// boundary.
        /// </summary>
        public bool ReferencesExtComponent()
        {
            return extSketchId.Contains('@');
        }

        /// <summary>
        /// sketchId and extSketchId are not readonly because ReplaceComponentPaths rewrites them.
        /// </summary>
        private string sketchId;
        private readonly Point pointParams;

        private string extSketchId;
        private readonly Point extPointParams;
    }
}
