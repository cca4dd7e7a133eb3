/*
 * Connects a beam end to a set of standard parts and blind-cut features that a ConnectionAttribute
 * records by key, and keeps them placed on the beam's foot situation. Update first calls
 * LoadComponents, which fills beamComponent, parts and cuts from the attribute and the joint
 * database. It then moves the parts and redraws each cut sketch. Delete and Highlight read the
 * attribute directly and skip any reference that no longer resolves. Highlight saves the original
 * colours in highlighted until RemoveHighlight puts them back.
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
    /// Class representing a genuine foot beam connection
    /// </summary>
    public partial class Foot : IConnection, IEquatable<IConnection>
    {
        /// <summary>
        /// Gets the attribute representing the connection
        /// </summary>
        private readonly ConnectionAttribute attribute;

        /// <summary>
        /// Gets the assembly which contains the connection
        /// </summary>
        private readonly AluAssembly assembly;

        /// <summary>
        /// Gets the connection database
        /// </summary>
        private readonly IJointDb connectionDb;

        /// <summary>
        /// Gets the aluminium beam profiles database
        /// </summary>
        private readonly IBeamDb beamDb;

        /// <summary>
        /// Gets or sets the beam which is extended by family components
        /// </summary>
        private IComponent beamComponent;

        /// <summary>
        /// Gets or sets mapping from <see cref="JointPartData"/> to the components created from it
        /// </summary>
        private Dictionary<JointPartData, IComponent> parts;

        /// <summary>
        /// Gets or sets mapping from <see cref="BlindCutData"/> to the features created from it
        /// </summary>
        private Dictionary<BlindCutData, IExtrudeCut> cuts;

        /// <summary>
        /// Gets the original color of the parts highlighted at the moment
        /// </summary>
        private Dictionary<IComponent, ColorProperties>? highlighted;

        /// <summary>
        /// Rejects a null argument for any of the four dependencies, so later methods can use these
        /// fields without checks.
        /// </summary>
        public Foot(ConnectionAttribute attribute, AluAssembly assembly, IJointDb connectionDb, IBeamDb beamDb)
        {
            this.attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            this.assembly = assembly ?? throw new ArgumentNullException(nameof(assembly));
            this.connectionDb = connectionDb ?? throw new ArgumentNullException(nameof(connectionDb));
            this.beamDb = beamDb ?? throw new ArgumentNullException(nameof(beamDb));
        }

        public string GetConnectionType()
        {
            return "Foot";
        }

        public void Delete()
        {
            // Model changes are bracketed between Activate and Close with this context, and Close
            // runs only after every deletion and attribute write is done.
            var context = this.assembly.Activate();

            try
            {
                // A beam that can no longer be resolved leaves beamComponent as it was, so the
                // connection is still removed and the ref cleanup is only attempted on a non-null
                // component.
                this.beamComponent = this.attribute.GetComponent("Beam");
            }
            catch (PersistRefException)
            {
            }

            List<IComponent> parts = new List<IComponent>();
            foreach (string id in this.attribute.GetStandardPartKeys())
            {
                try
                {
                    parts.Add(this.attribute.GetStandardPart(id));
                }
                catch (PersistRefException)
                {
                }
            }
            HashSet<INamedObject> objects = new HashSet<INamedObject>();
            // Only the first part's parent decides the layout: with no parent each part is deleted
            // on its own, and with a parent the parent is deleted together with everything under
            // it.
            IComponent? parent = parts.FirstOrDefault()?.GetParent();
            if (parent == null)
            {
                // Regular
                foreach (IComponent part in parts)
                {
                    objects.Add(part);
                }
            }
            else
            {
                // Simplified
                parent.Delete();
            }

            // Features are gathered into the same set so one DeleteObjects call removes the parts
            // and the cuts together; a HashSet keeps an object from being listed twice.
            foreach (string id in this.attribute.GetFeatureKeys())
            {
                try
                {
                    objects.Add(this.attribute.GetFeature(id));
                }
                catch (PersistRefException)
                {
                }
            }
            this.assembly.AssemblyModel.DeleteObjects(objects, true, true);

            // The beam's back-reference to this connection is matched by name and removed, then
            // written back to the beam before the connection attribute itself is deleted.
            if (this.beamComponent != null)
            {
                string name = this.attribute.GetName() ?? string.Empty;
                ConnectionRefAttribute refAttribute = new ConnectionRefAttribute(this.beamComponent);
                refAttribute.RemoveConnectionRef(r => r.ConnectionName.Equals(name));
                refAttribute.Write(this.beamComponent);
            }
            this.attribute.Delete();
            this.assembly.Close(context);
        }

        /// <summary>
        /// Gets the components needed to update a foot connection
        /// </summary>
        /// <param name="name">the name of the connection defining family type</param>
        private void LoadComponents(string name)
        {
            // Unlike Delete, this does not catch PersistRefException, so a missing beam, part or
            // feature stops Update.
            this.beamComponent = this.attribute.GetComponent("Beam");
            FootData joint = this.connectionDb.FootByName(name);

            var jointParts = joint.Parts();
            if (jointParts != null)
            {
                this.parts = new Dictionary<JointPartData, IComponent>();
                foreach (var jointPart in jointParts)
                {
                    // Each part is looked up under "P" plus the joint's part key, for example key
                    // 2 gives "P2", and cut features use "F" plus the cut key in the same way.
                    string id = string.Format("P{0}", jointPart.Key);
                    this.parts[jointPart.Value] = this.attribute.GetStandardPart(id);
                }
            }

            this.cuts = new Dictionary<BlindCutData, IExtrudeCut>();
            foreach (var jointCut in joint.BlindCuts())
            {
                string id = string.Format("F{0}", jointCut.Key);
                // The cast assumes every stored feature with an "F" key is an extrude cut and
                // throws InvalidCastException otherwise.
                this.cuts[jointCut.Value] = (IExtrudeCut)this.attribute.GetFeature(id);
            }
        }

        public ConnectionStatus Update()
        {
            // Get the name of the connection defining family type and load the components from the assembly model
            string name = this.attribute.GetDataEntry("Name");
            this.LoadComponents(name);

            // Calculate the new position
            AluBeam beam = new AluBeam(this.beamComponent, this.beamDb);
            string index = this.attribute.GetDataEntry("ChannelIndex");
            // Enum.Parse throws if the stored end name is not a BeamEnd member.
            BeamEnd beamEnd = (BeamEnd)Enum.Parse(typeof(BeamEnd), this.attribute.GetDataEntry("BeamEnd"));
            // First throws InvalidOperationException when no foot situation of that end has the
            // stored channel index, compared ordinally.
            Matrix matrix = beam.FootSituations(beamEnd).First(s => s.ChannelIndex().Equals(index, StringComparison.Ordinal)).Coords;

            // Set the new transformation if necessary
            Dictionary<JointPartData, Matrix> matrices = new Dictionary<JointPartData, Matrix>();
            bool isUpToDate = true;
            foreach (var part in parts)
            {
                Matrix oldMatrix = part.Value.GetTransform();
                // Each part's target is its offset in the joint data combined with the foot
                // matrix; every target is kept so the move below does not compute it again.
                Matrix newMatrix = part.Key.Transform.Multiply(matrix);
                matrices[part.Key] = newMatrix;
                isUpToDate &= oldMatrix.EqualsRoughly(newMatrix);
            }

            // When every part already sits roughly at its target the model is left untouched and
            // not activated, and the cut sketches are not redrawn.
            if (isUpToDate)
            {
                return new ConnectionStatus(this, ConnectionError.None);
            }

            var context = this.assembly.Activate();
            // Parts with a parent are moved as one unit: the parent gets the foot matrix itself
            // and the per-part offsets are not applied.
            IComponent? stat = this.parts.Values.First().GetParent();
            if (stat == null)
            {
                // regular
                HashSet<IComponent> components = this.parts.Values.ToHashSet();
                // Components are unfixed before SetTransform and fixed again afterwards.
                this.assembly.AssemblyModel.UnfixComponents(components);
                foreach (var part in this.parts)
                {
                    part.Value.SetTransform(matrices[part.Key]);
                }
                this.assembly.AssemblyModel.FixComponents(components);
            }
            else
            {
                // simplified
                HashSet<IComponent> components = new HashSet<IComponent> { stat };
                this.assembly.AssemblyModel.UnfixComponents(components);
                stat.SetTransform(matrix);
                this.assembly.AssemblyModel.FixComponents(components);
            }

            foreach (KeyValuePair<BlindCutData, IExtrudeCut> pair in this.cuts)
            {
                // The first sub-feature of each cut is taken to be its sketch; all old segments
                // are removed and the section contours are drawn again, transformed by the same
                // foot matrix.
                ISketch sketch = (ISketch)pair.Value.GetSubFeatures()[0];
                sketch.Activate();
                foreach (ISketchSegment segment in sketch.GetSketchSegments())
                {
                    segment.Delete();
                }

                ISketchTools sketchTools = sketch.GetSketchTools();
                foreach (Zenledex.Sections.Contour contour in pair.Key.Section.Contours)
                {
                    foreach (Zenledex.Sections.Segment segment in contour.Segments)
                    {
                        segment.Transform(matrix).Create(sketchTools);
                    }
                }
                sketch.Close();
                this.assembly.AssemblyModel.CloseAll();
            }
            this.assembly.Close(context);
            return new ConnectionStatus(this, ConnectionError.None);
        }

        public void Highlight(Color color)
        {
            List<IComponent> comps = new List<IComponent>();
            foreach (string id in this.attribute.GetStandardPartKeys())
            {
                try
                {
                    comps.Add(this.attribute.GetStandardPart(id));
                }
                catch (PersistRefException)
                {
                }
            }
            // Original colours are saved only when nothing is highlighted yet, so calling
            // Highlight twice still lets RemoveHighlight restore the colours from before the first
            // call.
            if (this.highlighted == null)
            {
                this.highlighted = comps.ToDictionary(p => p, p => p.GetColorProperties());
            }
            foreach (IComponent part in comps)
            {
                ColorProperties props = part.GetColorProperties();
                // A part without its own colour properties starts from its model's properties
                // before the new RGB values are applied.
                if (props == null)
                {
                    props = part.GetModel().GetColorProperties();
                }
                props.Red = color.R;
                props.Green = color.G;
                props.Blue = color.B;
                part.SetColorProperties(props);
            }
        }

        public void RemoveHighlight()
        {
            if (this.highlighted != null)
            {
                foreach (var pair in this.highlighted)
                {
                    pair.Key.SetColorProperties(pair.Value);
                }
            }
            // Clearing the map lets the next Highlight record the current colours again.
            this.highlighted = null;
        }

        public string GetName()
        {
            string? name = this.attribute.GetDataEntry("Name");
            // A missing name is reported as an invalid attribute instead of returning null.
            return name == null ? throw new InvalidAttributeException("Connection name is missing.") : name;
        }

        public int GetPriority()
        {
            return this.attribute.GetPriority();
        }

        public IEnumerable<AluBeam> GetEndCutBeams()
        {
            // Always empty.
            return Array.Empty<AluBeam>();
        }
    }
}
