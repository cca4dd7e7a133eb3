/*
 * Keeps one joint between an end beam and a cross beam in an assembly in step with its database
 * definition. A ConnectionAttribute stores the joint name, the chosen axes and situation, and keys
 * to the placed parts and cut features. Update looks up the TJointData by name and resolves those
 * keys through LoadComponents. It then takes the transform of the situation where the two beam
 * axes meet and moves the parts and redraws the cut sketches only when some part has drifted.
 * Delete removes the parts, features, beam back-references and the attribute itself, while
 * Highlight and RemoveHighlight recolor the parts and later restore the colors recorded on the
 * first Highlight.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Zenledex.Core;
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;
using Zenledex.Core.Params;

namespace Zenledex.Alu
{
    /// <summary>
    /// Two instances are equal when they share an attribute name and an assembly model, so separate
    /// wrappers over the same stored attribute compare equal.
    /// </summary>
    public class TConnection : IConnection, IEquatable<IConnection>
    {
        readonly ConnectionAttribute attribute;
        /// <summary>
        /// Read once in the constructor; Equals and GetHashCode use this cached value instead of
        /// asking the attribute again.
        /// </summary>
        readonly string attributeName;
        readonly AluAssembly assembly;
        readonly IJointDb connectionDb;
        readonly IBeamDb beamDb;

        /// <summary>
        /// These two components are filled by LoadComponents during Update, and Delete may also set
        /// them.
        /// </summary>
        IComponent? endBeamComponent;
        IComponent? crossBeamComponent;
        /// <summary>
        /// Maps each database part to its placed component; Update builds this before it compares
        /// or moves transforms.
        /// </summary>
        Dictionary<JointPartData, IComponent>? parts;
        Dictionary<BlindCutData, IExtrudeCut>? endBeamCuts;
        Dictionary<BlindCutData, IExtrudeCut>? crossBeamCuts;
        /// <summary>
        /// Colors recorded by the first Highlight call, kept until RemoveHighlight restores them
        /// and clears the field.
        /// </summary>
        Dictionary<IComponent, ColorProperties>? highlighted;
        /// <summary>
        /// Set by Update before LoadComponents runs, because LoadComponents dereferences it without
        /// a check.
        /// </summary>
        TJointData? data;

        public TConnection(ConnectionAttribute attribute, AluAssembly assembly, IJointDb connectionDb, IBeamDb beamDb)
        {
            this.attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            attributeName = attribute.GetName();
            this.assembly = assembly ?? throw new ArgumentNullException(nameof(assembly));
            this.connectionDb = connectionDb ?? throw new ArgumentNullException(nameof(connectionDb));
            this.beamDb = beamDb ?? throw new ArgumentNullException(nameof(beamDb));

            // Rejects an attribute that belongs to another kind of connection by comparing it with
            // the fixed "TConnection" string.
            if (attribute.GetConnectionType() != GetConnectionType())
                throw new ArgumentException(InternalStrings.WrongConnectionType, nameof(attribute));
        }

        public string GetConnectionType()
        {
            return "TConnection";
        }

        public void Delete()
        {
            // The returned context is handed back to assembly.Close at the end of the method.
            ModelContextInfo context = assembly.Activate();
            try
            {
                // Each lookup catches PersistRefException on its own, so a missing beam, part or
                // feature does not stop the rest of the deletion.
                endBeamComponent = attribute.GetComponent("EndBeam");
            }
            catch (PersistRefException) { }
            try
            {
                crossBeamComponent = attribute.GetComponent("CrossBeam");
            }
            catch (PersistRefException) { }
            var parts = new List<IComponent>();
            foreach (string key in attribute.GetStandardPartKeys())
            {
                try
                {
                    parts.Add(attribute.GetStandardPart(key));
                }
                catch (PersistRefException) { }
            }
            var objects = new HashSet<INamedObject>();
            // Only the first part's parent is checked. If it has one, deleting that parent stands
            // for all parts; otherwise each part is deleted on its own.
            IComponent? parent = parts.FirstOrDefault()?.GetParent();
            if (parent == null)
            {
                foreach (IComponent part in parts)
                {
                    objects.Add(part);
                }
            }
            else
            {
                objects.Add(parent);
                parent = null;
            }
            parts = null;
            foreach (string key in attribute.GetFeatureKeys())
            {
                try
                {
                    objects.Add(attribute.GetFeature(key));
                }
                catch (PersistRefException) { }
            }
            assembly.AssemblyModel.DeleteObjects(objects, true, true);
            // Taken fresh from the attribute, with null replaced by an empty string, and used to
            // pick which references to drop from each beam.
            string attributeName = attribute.GetName() ?? string.Empty;
            if (endBeamComponent != null)
            {
                // Removes this connection's entry from the beam's reference list and writes the
                // list back to the component.
                var refAttribute = new ConnectionRefAttribute(endBeamComponent);
                refAttribute.RemoveConnectionRef(r => r.ConnectionName.Equals(attributeName));
                refAttribute.Write(endBeamComponent);
            }
            if (crossBeamComponent != null)
            {
                var refAttribute = new ConnectionRefAttribute(crossBeamComponent);
                refAttribute.RemoveConnectionRef(r => r.ConnectionName.Equals(attributeName));
                refAttribute.Write(crossBeamComponent);
            }
            // The attribute is deleted last because the lookups above need its part and feature
            // keys.
            attribute.Delete();
            assembly.Close(context);
        }

        public bool Equals(IConnection? other)
        {
            // Anything that is not a TConnection is unequal; names are compared ordinally.
            if (other is not TConnection connection) return false;
            return attributeName.Equals(connection.attributeName, StringComparison.Ordinal) &&
                assembly.AssemblyModel.Equals(connection.assembly.AssemblyModel);
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as IConnection);
        }

        public override int GetHashCode()
        {
            // Arithmetic wraps on overflow. It mixes the same two values that Equals compares, so
            // equal instances get equal hashes.
            unchecked
            {
                int hash = 16777619;
                hash = (hash * 524287) + attributeName.GetHashCode();
                hash = (hash * 524287) + assembly.AssemblyModel.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// Keys are derived from the database keys: part "3" becomes "P3", end-beam cut "2" becomes
        /// "F2", and cross-beam cut "2" becomes "CrossBeam-C2". An unresolvable reference throws
        /// PersistRefException, which Update turns into a status.
        /// </summary>
        void LoadComponents()
        {
            endBeamComponent = attribute.GetComponent("EndBeam");
            crossBeamComponent = attribute.GetComponent("CrossBeam");
            parts = new Dictionary<JointPartData, IComponent>();
            foreach (KeyValuePair<string, JointPartData> pair in data!.Parts())
            {
                string key = $"P{pair.Key}";
                parts[pair.Value] = attribute.GetStandardPart(key);
            }
            endBeamCuts = new Dictionary<BlindCutData, IExtrudeCut>();
            foreach (KeyValuePair<string, BlindCutData> pair in data.EndBeamBlindCuts)
            {
                string key = $"F{pair.Key}";
                // The cast assumes the stored feature is an extrude cut.
                endBeamCuts[pair.Value] = (IExtrudeCut)attribute.GetFeature(key);
            }
            crossBeamCuts = new Dictionary<BlindCutData, IExtrudeCut>();
            foreach (KeyValuePair<string, BlindCutData> pair in data.CrossBeamBlindCuts)
            {
                string key = $"CrossBeam-C{pair.Key}";
                crossBeamCuts[pair.Value] = (IExtrudeCut)attribute.GetFeature(key);
            }
        }

        Channel? LoadChannel(AluBeam beam, string index)
        {
            // Returns the first channel whose index matches ordinally, or null when none does.
            return beam.GetChannels().FirstOrDefault(c => c.GetIndex().Equals(index, StringComparison.Ordinal));
        }

        Slot? LoadSlot(AluBeam beam, string index)
        {
            return beam.GetSlots().FirstOrDefault(s => s.GetIndex().Equals(index, StringComparison.Ordinal));
        }

        /// <summary>
        /// The stored flags choose whether each axis is a slot or a channel. bool.Parse accepts
        /// only "true" or "false" in any letter case.
        /// </summary>
        ITIntersection? LoadIntersection()
        {
            var endBeam = new AluBeam(endBeamComponent!, beamDb);
            bool endSlot = bool.Parse(attribute.GetDataEntry("EndAxisSlot")!);
            string endIndex = attribute.GetDataEntry("EndAxisIndex")!;
            Axis? endAxis = endSlot ? LoadSlot(endBeam, endIndex) : LoadChannel(endBeam, endIndex);
            if (endAxis == null)
                return null;

            var crossBeam = new AluBeam(crossBeamComponent!, beamDb);
            bool crossSlot = bool.Parse(attribute.GetDataEntry("CrossAxisSlot")!);
            string crossIndex = attribute.GetDataEntry("CrossAxisIndex")!;
            // A null result here makes Update report AttributeDefective.
            return crossSlot ? endAxis.TIntersectionWith(LoadSlot(crossBeam, crossIndex)) :
                endAxis.TIntersectionWith(LoadChannel(crossBeam, crossIndex));
        }

        /// <summary>
        /// Failures are returned as a status, not thrown: a missing name gives AttributeDefective,
        /// an unknown name gives DatabaseEntryNotFound, and unresolved references give Suppressed
        /// or Deleted according to the exception's Suppressed flag.
        /// </summary>
        public ConnectionStatus Update()
        {
            string? name = attribute.GetDataEntry("Name");
            if (name == null)
                return new ConnectionStatus(this, ConnectionError.AttributeDefective);

            data = connectionDb.TJointByName(name);
            if (data == null)
                return new ConnectionStatus(this, ConnectionError.DatabaseEntryNotFound);

            try
            {
                LoadComponents();
            }
            catch (PersistRefException ex)
            {
                ConnectionError error = ex.Suppressed ? ConnectionError.Suppressed : ConnectionError.Deleted;
                return new ConnectionStatus(this, error);
            }
            if (endBeamComponent == null || crossBeamComponent == null || parts == null ||
                parts.Values.Any(c => c == null))
                return new ConnectionStatus(this, ConnectionError.AttributeDefective);

            ITIntersection? intersection = LoadIntersection();
            if (intersection == null)
                return new ConnectionStatus(this, ConnectionError.AttributeDefective);
            string? situationKey = attribute.GetDataEntry("SituationKey");
            // Without a stored SituationKey the main situation is used. Otherwise First needs a
            // situation with exactly that key and throws InvalidOperationException if none exists.
            Matrix transform = (situationKey == null) ?
                intersection!.MainSituation().Coords :
                intersection!.AllSituations().First(s => s.Key.Equals(situationKey, StringComparison.Ordinal)).Coords;
            // Each part's target is its database transform multiplied by the situation transform.
            // If every current transform roughly equals its target, Update returns None without
            // activating the assembly or touching any sketch.
            var newTransforms = new Dictionary<JointPartData, Matrix>();
            bool equal = true;
            foreach (KeyValuePair<JointPartData, IComponent> pair in parts)
            {
                Matrix oldTransform = pair.Value.GetTransform();
                Matrix newTransform = pair.Key.Transform.Multiply(transform);
                newTransforms[pair.Key] = newTransform;
                equal &= CoreMath.EqualsRoughly(oldTransform, newTransform);
            }
            if (equal)
                return new ConnectionStatus(this, ConnectionError.None);

            ModelContextInfo context = assembly.Activate();

            // Without a parent, the parts are unfixed, moved one by one to their targets, then
            // fixed again. With a parent, only the parent moves, and it receives the bare
            // situation transform rather than the per-part products.
            IComponent? parent = parts.Values.First().GetParent();
            if (parent == null)
            {
                var fixedParts = parts.Values.ToHashSet();
                assembly.AssemblyModel.UnfixComponents(fixedParts);
                foreach (KeyValuePair<JointPartData, IComponent> pair in parts)
                {
                    pair.Value.SetTransform(newTransforms[pair.Key]);
                }
                assembly.AssemblyModel.FixComponents(fixedParts);
            }
            else
            {
                var fixedParents = new HashSet<IComponent> { parent };
                assembly.AssemblyModel.UnfixComponents(fixedParents);
                parent.SetTransform(transform);
                assembly.AssemblyModel.FixComponents(fixedParents);
            }

            // For each non-null cut, the first sub-feature is treated as its sketch. All of its
            // segments are deleted and the section contours are redrawn, moved by the situation
            // transform.
            foreach (KeyValuePair<BlindCutData, IExtrudeCut> pair in endBeamCuts!)
            {
                if (pair.Value != null)
                {
                    var sketch = (ISketch)pair.Value.GetSubFeatures()[0];
                    sketch.Activate();
                    foreach (ISketchSegment segment in sketch.GetSketchSegments())
                    {
                        segment.Delete();
                    }
                    ISketchTools tools = sketch.GetSketchTools();
                    foreach (Zenledex.Sections.Contour contour in pair.Key.Section.Contours)
                    {
                        foreach (Zenledex.Sections.Segment segment in contour.Segments)
                        {
                            segment.Transform(transform).Create(tools);
                        }
                    }
                    sketch.Close();
                    assembly.AssemblyModel.CloseAll();
                }
            }
            // Cross-beam cuts are rebuilt the same way as the end-beam cuts above.
            foreach (KeyValuePair<BlindCutData, IExtrudeCut> pair in crossBeamCuts!)
            {
                if (pair.Value != null)
                {
                    var sketch = (ISketch)pair.Value.GetSubFeatures()[0];
                    sketch.Activate();
                    foreach (ISketchSegment segment in sketch.GetSketchSegments())
                    {
                        segment.Delete();
                    }
                    {
                        var tools = sketch.GetSketchTools();
                        foreach (Zenledex.Sections.Contour contour in pair.Key.Section.Contours)
                        {
                            foreach (Zenledex.Sections.Segment segment in contour.Segments)
                            {
                                segment.Transform(transform).Create(tools);
                            }
                        }
                        sketch.Close();
                        assembly.AssemblyModel.CloseAll();
                    }
                }
            }

            assembly.Close(context);
            return new ConnectionStatus(this, ConnectionError.None);
        }

        /// <summary>
        /// Parts whose keys no longer resolve are skipped. The color snapshot is taken only when
        /// none exists, so repeated calls keep the colors from before the first call.
        /// </summary>
        public void Highlight(Color color)
        {
            var parts = new List<IComponent>();
            foreach (string key in attribute.GetStandardPartKeys())
            {
                try
                {
                    parts.Add(attribute.GetStandardPart(key));
                }
                catch (PersistRefException) { }
            }
            highlighted ??= parts.ToDictionary(p => p, p => p.GetColorProperties());
            foreach (IComponent part in parts)
            {
                ColorProperties colorProperties = part.GetColorProperties();
                // A part without its own color properties falls back to its model's, unless it is
                // unresolved. Only red, green and blue are overwritten.
                if (colorProperties == null)
                {
                    if (!part.IsResolved())
                        continue;
                    colorProperties = part.GetModel().GetColorProperties();
                }
                colorProperties.Red = color.R;
                colorProperties.Green = color.G;
                colorProperties.Blue = color.B;
                part.SetColorProperties(colorProperties);
            }
        }

        /// <summary>
        /// Restores the recorded colors only on components that still resolve, then clears the
        /// snapshot so the next Highlight records fresh colors.
        /// </summary>
        public void RemoveHighlight()
        {
            if (highlighted != null)
            {
                foreach (KeyValuePair<IComponent, ColorProperties> pair in highlighted)
                {
                    if (pair.Key.IsResolved())
                        pair.Key.SetColorProperties(pair.Value);
                }
            }
            highlighted = null;
        }

        public string GetName()
        {
            // Unlike Update, which reports a missing name as a status, this throws.
            return attribute.GetDataEntry("Name") ?? throw new InvalidAttributeException("Connection name is missing.");
        }

        public int GetPriority()
        {
            return attribute.GetPriority();
        }

        public IEnumerable<AluBeam> GetEndCutBeams()
        {
            // Always returns an empty sequence.
            return Array.Empty<AluBeam>();
        }
    }
}
