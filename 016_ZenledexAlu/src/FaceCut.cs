/*
 * Trims one end of an aluminium beam to a plane and records that link in a connection attribute,
 * so the cut can later be reapplied or removed. The plane comes from either a plane face or a
 * reference plane. The public constructors take live model objects. Create runs Execute once: it
 * moves the beam end when it differs from the cut plane, writes beam, end, face type, face
 * reference and reverse flag into the attribute, then rebuilds the model. The internal constructor
 * starts from a stored attribute; LoadData restores the fields for Update, Delete and
 * GetEndCutBeams. Highlight and RemoveHighlight share a dictionary of saved beam colours.
 */
using Zenledex.Core;
using Zenledex.Core.Enums;
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;
using Zenledex.Core.Params;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Zenledex.Alu
{
    /// <summary>
    /// Verbindung, die ein Profilende an einer Fläche oder Ebene abschneidet.
    /// </summary>
    public class FaceCut : IConnection, IEquatable<IConnection>
    {
        readonly AluAssembly assembly;
        readonly IBeamDb beamDb;
        readonly ConnectionAttribute attribute;
        /// <summary>
        /// Null when the instance comes from a stored attribute, until LoadData resolves the "Beam"
        /// component.
        /// </summary>
        AluBeam beam;
        BeamEnd beamEnd;
        IModelObject face;
        ObjectType faceType;
        /// <summary>
        /// When true, the face or plane normal is negated before it becomes the cut plane.
        /// </summary>
        bool reverse;
        /// <summary>
        /// Guards the lifecycle: Create needs false, Update needs true, and Delete does nothing
        /// while false.
        /// </summary>
        bool exists;
        /// <summary>
        /// Maps each highlighted component to its colour properties from before the first
        /// Highlight; null when nothing is highlighted.
        /// </summary>
        Dictionary<IComponent, ColorProperties> highlighted;

        /// <summary>
        /// Initialisiert eine FaceCut-Instanz mit einer Ebenenfläche.
        /// </summary>
        /// <param name="planeFace">Ebenenfläche für den Schnitt.</param>
        /// <param name="reverse">true, um die Schnittrichtung umzukehren.</param>
        /// <param name="beam">Aluprofil.</param>
        /// <param name="beamEnd">Profilende zum Schneiden.</param>
        /// <param name="beamDb">Profildatenbank.</param>
        public FaceCut(IPlaneFace planeFace, bool reverse, AluBeam beam, BeamEnd beamEnd, IBeamDb beamDb) :
            this(planeFace, ObjectType.PlaneFace, reverse, beam, beamEnd, beamDb)
        {
        }

        /// <summary>
        /// Initialisiert eine FaceCut-Instanz mit einer Bezugsebene.
        /// </summary>
        /// <param name="plane">Bezugsebene für den Schnitt.</param>
        /// <param name="reverse">true, um die Schnittrichtung umzukehren.</param>
        /// <param name="beam">Aluprofil.</param>
        /// <param name="beamEnd">Profilende zum Schneiden.</param>
        /// <param name="beamDb">Profildatenbank.</param>
        public FaceCut(IPlane plane, bool reverse, AluBeam beam, BeamEnd beamEnd, IBeamDb beamDb) :
            this(plane, ObjectType.Plane, reverse, beam, beamEnd, beamDb)
        {
        }

        FaceCut(IModelObject modelObject, ObjectType type, bool reverse, AluBeam beam, BeamEnd beamEnd, IBeamDb beamDb)
        {
            this.face = modelObject;
            this.faceType = type;
            this.reverse = reverse;

            this.beam = beam ?? throw new ArgumentNullException(nameof(beam));
            this.beamDb = beamDb ?? throw new ArgumentNullException(nameof(beamDb));

            // Rejects integers cast to BeamEnd that name no member, so the later switches on
            // beamEnd only meet Front or Back.
            if (!Enum.IsDefined(typeof(BeamEnd), beamEnd))
            {
                throw new ArgumentOutOfRangeException(nameof(beamEnd));
            }

            this.beamEnd = beamEnd;
            // The assembly is derived from the context of the beam's component, so the connection
            // is stored in the assembly that holds the beam.
            this.assembly = new AluAssembly((IAssemblyModel)((IModelObject)beam.Component).GetContext());
            this.attribute = new ConnectionAttribute(this.GetConnectionType(), this.assembly);
        }

        /// <summary>
        /// Used for connections read back from the model: beam and face stay null here and are
        /// filled by LoadData, and exists is true so Create throws while Update and Delete proceed.
        /// </summary>
        internal FaceCut(ConnectionAttribute attribute, AluAssembly assembly, IBeamDb beamDb)
        {
            this.attribute = attribute;
            this.assembly = assembly;
            this.beamDb = beamDb;
            this.exists = true;
        }

        /// <summary>
        /// Ruft den Verbindungstyp ab.
        /// </summary>
        /// <returns>Der Verbindungstyp.</returns>
        public string GetConnectionType() => "FaceCut";

        /// <summary>
        /// Erstellt die Verbindung.
        /// </summary>
        /// <exception cref="InvalidOperationException">Die Verbindung ist bereits vorhanden.</exception>
        public void Create()
        {
            if (this.exists)
            {
                throw new InvalidOperationException("The connection already exists.");
            }

            // exists is set only after Execute returns, so a throwing Execute leaves the instance
            // creatable again.
            this.Execute();
            this.exists = true;
        }

        Plane CutPlane()
        {
            // The sign flips the normal, e.g. a normal of (0,0,1) with reverse true gives a cut
            // plane with normal (0,0,-1) through the same root point.
            var s = this.reverse ? -1.0D : 1.0D;

            switch (this.faceType)
            {
                case ObjectType.PlaneFace:
                    var planeFace = (IPlaneFace)this.face;
                    return new Plane(planeFace.GetRoot(), planeFace.GetNormal().Scale(s));
                case ObjectType.Plane:
                    var (point, vector) = ((IPlane)this.face).GetCoords();
                    return new Plane(point, vector.Scale(s));
                default:
                    throw new Exception("Invalid model object type.");
            }
        }

        ConnectionStatus Execute()
        {
            // The context returned here must be handed back to Close after the rebuild.
            var ctxInfo = this.assembly.Activate();

            var currentPlane = this.beamEnd switch
            {
                BeamEnd.Front => this.beam.GetFrontPlane(),
                BeamEnd.Back => this.beam.GetBackPlane(),
                _ => throw new Exception("Invalid enum value.")
            };

            var cutPlane = this.CutPlane();

            // The end is moved only when it is not already roughly on the cut plane, so an
            // unchanged geometry is left untouched.
            if (!CoreMath.EqualsRoughly(currentPlane, cutPlane))
            {
                switch (this.beamEnd)
                {
                    case BeamEnd.Front:
                        this.beam.SetFront(cutPlane);
                        break;
                    case BeamEnd.Back:
                        this.beam.SetBack(cutPlane);
                        break;
                    default:
                        throw new Exception("Invalid enum value.");
                }
            }

            this.attribute.SetComponent("Beam", this.beam.Component);
            // Enum names and the bool are stored as text; LoadData turns them back with Enum.Parse
            // and bool.Parse, so these keys and formats must stay in step with it.
            this.attribute.SetDataEntry("BeamEnd", this.beamEnd.ToString());
            this.attribute.SetDataEntry("FaceType", this.faceType.ToString());

            IComponent modelObjectComponent;

            switch (this.faceType)
            {
                case ObjectType.PlaneFace:
                    var planeFace = (IPlaneFace)this.face;
                    // A plane face is stored as a face and a reference plane as a feature, under
                    // the same keys LoadData reads back.
                    this.attribute.SetFace("PlaneFace", planeFace);
                    modelObjectComponent = planeFace.GetComponent();
                    break;
                case ObjectType.Plane:
                    var plane = (IPlane)this.face;
                    modelObjectComponent = plane.GetComponent();
                    this.attribute.SetFeature("Plane", plane);
                    break;
                default:
                    throw new Exception("Invalid model object type.");
            }

            // The face's component is recorded only when it carries a "KlAluBeam" attribute;
            // Delete applies the same test before cleaning references on it.
            if (modelObjectComponent?.GetAttributeByName("KlAluBeam") is not null)
            {
                this.attribute.SetComponent("FaceComponent", modelObjectComponent);
            }

            this.attribute.SetDataEntry("Reverse", this.reverse.ToString());
            // The attribute is written before the rebuild so the rebuild sees the stored
            // connection.
            this.attribute.Write();
            this.assembly.AssemblyModel.QuickRebuild();
            this.assembly.Close(ctxInfo);
            return new ConnectionStatus(this, ConnectionError.None);
        }

        /// <summary>
        /// Beam and face are loaded only when null, so objects given to a public constructor are
        /// kept, while beamEnd and reverse are always re-read from the attribute. A missing
        /// "BeamEnd", "FaceType" or "Reverse" entry makes the parse calls throw.
        /// </summary>
        void LoadData()
        {
            if (this.beam is null)
            {
                var beamComponent = this.attribute.GetComponent("Beam");

                // An unresolved "Beam" component leaves beam null, which Update reports as
                // AttributeDefective and GetEndCutBeams as an empty result.
                if (beamComponent is not null)
                {
                    this.beam = new AluBeam(beamComponent, this.beamDb);
                }
            }

            if (this.face is null)
            {
                this.faceType = (ObjectType)Enum.Parse(typeof(ObjectType), this.attribute.GetDataEntry("FaceType"));

                // A face type other than the two handled leaves face null.
                switch (this.faceType)
                {
                    case ObjectType.PlaneFace:
                        this.face = this.attribute.GetFace("PlaneFace");
                        break;
                    case ObjectType.Plane:
                        this.face = this.attribute.GetFeature("Plane");
                        break;
                }
            }

            this.beamEnd = (BeamEnd)Enum.Parse(typeof(BeamEnd), this.attribute.GetDataEntry("BeamEnd"));
            this.reverse = bool.Parse(this.attribute.GetDataEntry("Reverse"));
        }

        /// <summary>
        /// Löscht die Verbindung.
        /// </summary>
        public void Delete()
        {
            // Returning early makes a second Delete, or Delete on a never-created instance, a
            // no-op.
            if (!this.exists)
            {
                return;
            }

            var ctxInfo = this.assembly.Activate();

            // A reference that cannot be resolved does not stop the delete; whatever LoadData set
            // before the exception is still used below, and the attribute itself is removed
            // regardless.
            try
            {
                this.LoadData();
            }
            catch (PersistRefException)
            {
            }

            // The name is read before the attribute is deleted, since the back-reference cleanup
            // below matches on it.
            var attributeName = this.attribute.GetName();

            if (this.beam is not null)
            {
                // Removes from the beam's component the reference entries that point back to this
                // connection, then writes the changed list.
                var refAttribute = new ConnectionRefAttribute(this.beam.Component);
                refAttribute.RemoveConnectionRef(r => r.ConnectionName.Equals(attributeName));
                refAttribute.Write(this.beam.Component);
            }

            if (this.face is not null)
            {
                IComponent modelObjectComponent;
                string faceAttributeName;

                switch (this.faceType)
                {
                    case ObjectType.PlaneFace:
                        modelObjectComponent = ((IPlaneFace)this.face).GetComponent();
                        faceAttributeName = "PlaneFace";
                        break;
                    case ObjectType.Plane:
                        modelObjectComponent = ((IPlane)this.face).GetComponent();
                        faceAttributeName = "Plane";
                        break;
                    default:
                        modelObjectComponent = null;
                        faceAttributeName = null;
                        break;
                }

                // Mirrors the test in Execute, so references are only cleaned on face components
                // that were recorded as connection partners.
                if (modelObjectComponent?.GetAttributeByName("KlAluBeam") is not null)
                {
                    var voidConnectionAttribute = new ConnectionRefAttribute(modelObjectComponent);
                    voidConnectionAttribute.RemoveConnectionRef(r => r.ConnectionName.Equals(attributeName));
                    voidConnectionAttribute.Write(modelObjectComponent);
                    // The per-face attribute is named "<connection name>$PlaneFace" or
                    // "<connection name>$Plane", depending on the face type.
                    var attribName = string.Format("{0}${1}", attributeName, faceAttributeName);
                    var faceAttribute = modelObjectComponent.GetAttributeByName(attribName);
                    faceAttribute?.Delete();
                }
            }

            this.attribute.Delete();
            this.exists = false;
            this.assembly.AssemblyModel.QuickRebuild();
            this.assembly.Close(ctxInfo);
        }

        /// <summary>
        /// Prüft, ob die Instanz gleich einem anderen Objekt ist.
        /// </summary>
        /// <param name="other">Das Objekt zum Vergleich.</param>
        /// <returns>true, wenn die Instanzen gleich sind, andernfalls false.</returns>
        public bool Equals(IConnection other) => 
            other is FaceCut faceCut &&
            this.attribute.GetName().Equals(faceCut.attribute.GetName(), StringComparison.Ordinal) &&
            this.assembly.AssemblyModel.Equals(faceCut.assembly.AssemblyModel);

        /// <summary>
        /// Prüft, ob die Instanz gleich einem anderen Objekt ist.
        /// </summary>
        /// <param name="obj">Das Objekt zum Vergleich.</param>
        /// <returns>true, wenn die Instanzen gleich sind, andernfalls false.</returns>
        public override bool Equals(object obj) => this.Equals(obj as IConnection);

        /// <summary>
        /// Ruft den Hash-Code des Objektes ab.
        /// </summary>
        /// <returns>Der Hash-Code des Objektes.</returns>
        public override int GetHashCode()
        {
            // Combines the attribute name and the assembly model, the same two values Equals
            // compares, so equal instances hash alike; unchecked lets the multiplications wrap
            // instead of throwing.
            var hashCode = 16777619;

            unchecked
            {
                hashCode = hashCode * 524287 + this.attribute.GetName().GetHashCode();
                hashCode = hashCode * 524287 + this.assembly.AssemblyModel.GetHashCode();
            }

            return hashCode;
        }

        /// <summary>
        /// Ruft den Name der Verbindung ab.
        /// </summary>
        /// <returns>Der Name der Verbindung.</returns>
        public string GetName()
        {
            // With no beam loaded the name ends in an empty suffix, giving "Face Cut ".
            var name = beam?.Component.GetName() ?? "";
            return string.Format("Face Cut {0}", name);
        }

        /// <summary>
        /// Ruft die Priorität der Verbindung ab.
        /// </summary>
        /// <returns>Die Priorität der Verbindung.</returns>
        public int GetPriority() => this.attribute.GetPriority();

        /// <summary>
        /// Bereitet die Verbindung für die Anzeige markiert durch die Farbe auf,
        /// wird jedoch nicht angezeigt.
        /// </summary>
        /// <param name="color">Die Farbe zum Markieren.</param>
        public void Highlight(Color color)
        {
            // Only the beam is highlighted; the face is not touched.
            highlighted ??= new();

            // The original colour is saved only the first time a component is highlighted, so
            // repeated calls with other colours still restore the true original.
            if (beam is not null && !highlighted.ContainsKey(this.beam.Component))
            {
                var copy = this.beam.Component.GetColorProperties();
                // The saved value is null when the component has no colour properties of its own;
                // RemoveHighlight then passes that null back.
                this.highlighted[beam.Component] = copy?.GetCopy();
                // Without own colour properties, the model's colour properties serve as the base
                // for the highlight colour.
                copy ??= this.beam.Component.GetModel().GetColorProperties();
                copy.Red = color.R;
                copy.Green = color.G;
                copy.Blue = color.B;
                this.beam.Component.SetColorProperties(copy);
            }
        }

        /// <summary>
        /// Entfernt die Markierung.
        /// </summary>
        public void RemoveHighlight()
        {
            if (this.highlighted is not null)
            {
                // Each saved value is reapplied; clearing the dictionary afterwards lets the next
                // Highlight capture fresh originals.
                foreach (var kvp in this.highlighted)
                {
                    kvp.Key.SetColorProperties(kvp.Value);
                }

                this.highlighted = null;
            }
        }

        /// <summary>
        /// Aktualisiert eine bereits erstellte Verbindung basierend auf den vorhandenen Modellgeometrien.
        /// </summary>
        /// <returns>Liefert das Ergebnis der Aktualisierung.</returns>
        public ConnectionStatus Update()
        {
            if (!this.exists)
            {
                throw new InvalidOperationException("The connection does not exist.");
            }

            try
            {
                this.LoadData();
            }
            catch (PersistRefException ex)
            {
                // A suppressed reference and an unresolvable one are reported as different errors
                // rather than thrown.
                var error = ex.Suppressed ? ConnectionError.AttributeSuppressed : ConnectionError.AttributeIsRef;
                return new ConnectionStatus(this, error);
            }

            // Either part failing to resolve means the stored attribute no longer describes a
            // usable connection.
            if (this.beam is null || this.face is null)
            {
                return new ConnectionStatus(this, ConnectionError.AttributeDefective);
            }

            // The parameters are rebuilt from the stored face and reverse flag rather than from
            // CutPlane.
            var param = this.faceType switch
            {
                ObjectType.PlaneFace => new FaceCutParams((IPlaneFace)this.face, this.reverse),
                ObjectType.Plane => new FaceCutParams((IPlane)this.face, this.reverse),
                _ => throw new Exception("Invalid model object type."),
            };

            try
            {
                // AddBeam decides which end of the beam the face cuts and throws when the beam
                // cannot be cut by it.
                param.AddBeam(this.beam);
            }
            catch (CutParamsException)
            {
                return new ConnectionStatus(this, ConnectionError.ConnectionDefective);
            }

            // If the geometry now puts the cut at the other end than the stored one, the
            // connection is reported defective instead of switching ends.
            if (param.Beams[this.beam] != this.beamEnd)
            {
                return new ConnectionStatus(this, ConnectionError.ConnectionDefective);
            }

            var cutPlane = param.CutPlane();

            var currentPlane = this.beamEnd switch
            {
                BeamEnd.Front => this.beam.GetFrontPlane(),
                BeamEnd.Back => this.beam.GetBackPlane(),
                _ => throw new Exception("Invalid enum value.")
            };

            // Unlike Execute, this path only moves the beam end; it does not activate the
            // assembly, rewrite the attribute or rebuild the model.
            if (!CoreMath.EqualsRoughly(currentPlane, cutPlane))
            {
                switch (this.beamEnd)
                {
                    case BeamEnd.Front:
                        this.beam.SetFront(cutPlane);
                        break;
                    case BeamEnd.Back:
                        this.beam.SetBack(cutPlane);
                        break;
                    default:
                        throw new Exception("Invalid enum value.");
                }
            }

            return new ConnectionStatus(this, ConnectionError.None);
        }

        /// <summary>
        /// Ruft die geschnittenen Profilen ab.
        /// </summary>
        /// <returns>Die geschnittenen Profilen.</returns>
        public IEnumerable<AluBeam> GetEndCutBeams()
        {
            // LoadData is called without a catch, so a PersistRefException reaches the caller
            // here.
            this.LoadData();

            if (this.beam is null)
            {
                return Array.Empty<AluBeam>();
            }

            return new AluBeam[] { this.beam };
        }
    }
}
