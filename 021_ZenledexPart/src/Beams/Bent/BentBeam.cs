/*
 * Wraps a SolidWorks part component that models a beam swept along a construction curve, with its
 * profile identifier and curve kept in a BentBeamAttribute on that component. A new beam is
 * created from the identifier's bent template under a unique name, and its section sketch takes
 * the dimensions loaded from the database. An existing beam is wrapped from its component and
 * reads its attribute back. Update places the component's frame at the curve start and then
 * redraws the curve into the part's "Curve" sketch in part coordinates. The coordinate frames take
 * the curve tangent as one axis and use the fixed axes from PartSettings as reference.
 */
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Numerics;
using static Zenledex.Core.Solidworks;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Core.Wrapper.Sketches;
using Zenledex.Part.Beams.Specific;
using Zenledex.Part.Beams.Allarel;
using SolidWorks.Interop.swconst;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.Part.Beams.Bent
{
    public class BentBeam : BasePart, IHasBeamIdentifier
    {
        /// <summary>
        /// Set only by the component constructor. It is true when the stored attribute yields no
        /// curve.
        /// </summary>
        public readonly bool ConstructionCurveMissing;
        /// <summary>
        /// Computed only when reportMissingTemplate is true, and then it forces the database load.
        /// It is true when no dimensions came back for the identifier.
        /// </summary>
        public readonly bool TemplateMissing;

        public ConstructionCurve Curve => this.BeamAttribute.ConstructionCurve;
        public BeamIdentifier Identifier => this.BeamAttribute.Identifier;

        private BentBeamAttribute BeamAttribute { get; }

        /// <summary>
        /// The part gets the name size_GUID, so repeated profiles never clash. The attribute must
        /// be created before SetDimensions runs, because Identifier is read through BeamAttribute.
        /// </summary>
        internal BentBeam(ConstructionCurve curve, BeamIdentifier identifier, string assemblyUID, BentBeamOffsets offsets)
            : base(identifier.GetBentProfileTemplatePath(), $"{identifier.GetSizeAsValidName()}_{Guid.NewGuid()}", "KlBentBeam", assemblyUID)
        {
            this.BeamAttribute = new BentBeamAttribute(this.Component, curve, identifier);
            this.SetDimensions();
        }

        internal BentBeam(List<ConstructionCurve> curves, BeamIdentifier identifier, string assemblyUID, BentBeamOffsets offsets)
            : base(identifier.GetBentProfileTemplatePath(), $"{identifier.GetSizeAsValidName()}_{Guid.NewGuid()}", "KlBentBeam", assemblyUID)
        {
        }

        /// <summary>
        /// Throws through BentBeamAttribute if the component has no KlBentBeam feature.
        /// </summary>
        public BentBeam(Component component, bool reportMissingTemplate = false)
            : base(component)
        {
            this.BeamAttribute = new BentBeamAttribute(component);
            this.ConstructionCurveMissing = this.BeamAttribute.ConstructionCurve == null;

            if (reportMissingTemplate)
            {
                this.TemplateMissing = this.Identifier.BaseDimensions.Dimensions.Count == 0;
            }
        }

        /// <summary>
        /// A component counts as a bent beam only if it has a feature named "KlBentBeam", the same
        /// name as BentBeamAttribute.AttributeName.
        /// </summary>
        public static bool CheckIsBentBeam(Component component)
        {
            return component.GetFeatureByName("KlBentBeam") is not null;
        }

        /// <summary>
        /// Replaces the curve and rewrites the attribute XML. The component is not moved until
        /// Update is called.
        /// </summary>
        public void SetCurve(ConstructionCurve curve)
        {
            this.BeamAttribute.ExchangeCurve(curve);
        }

        /// <summary>
        /// Adds up the lengths of all segments in the part's "Curve" sketch. A sketch without
        /// segments gives 0.0.
        /// </summary>
        public double GetLength()
        {
            return Component.GetFeatureByName("Curve").GetAsSpecificFeature<Sketch>()
                .GetSketchSegments().Select(seg => seg.GetLength()).Aggregate(0.0, (acc, next) => acc + next);
        }

        /// <summary>
        /// A beam without a defining curve is left untouched.
        /// </summary>
        public void Update()
        {
            if (this.Curve?.DefiningCurve == null)
            {
                return;
            }

            // The frame at the curve start becomes the component's transform.
            var beamMatrix = CreateCoordinateSystem(this.Curve).ToMatrix();

            var doc = ActiveDoc;
            var assembly = (AssemblyDoc)doc;
            var parentComponent = Component.GetParent();

            var beam = Component;
            var beamAsmDoc = assembly;

            // If this component is a subassembly, edit it
            if (parentComponent is not null && SelectionManager.SelectById(parentComponent.GetSelectByIDString(), "COMPONENT", false, 0))
            {
                // Inside the edited subassembly the beam is looked up again by ShortName, and the
                // transform is applied to that instance. First throws if no component matches.
                assembly.EditAssembly();

                var componentName = Component.ShortName;
                beamAsmDoc = (AssemblyDoc)assembly.GetEditTarget();
                beam = beamAsmDoc.GetComponents(true).First(c => c.ShortName == componentName);
            }

            // The component is unfixed only for the transform change and fixed again right after,
            // so it stays locked in place.
            beamAsmDoc.UnfixComponents(new[] { beam });
            beam.Transform = beamMatrix;
            beamAsmDoc.FixComponents(new[] { beam });

            // Clears the selection and calls EditAssembly again after a parent was involved, to
            // end the subassembly edit started above.
            if (parentComponent is not null)
            {
                doc.ClearSelection();
                assembly.EditAssembly();
            }

            // The inverse maps global coordinates into the beam part's own frame, so the redrawn
            // curve lines up with the moved part.
            beamMatrix = beamMatrix.Invert();

            var profileCurve = this.Curve;
            var sketch = Component.GetFeatureByName("Curve").GetAsSpecificFeature<Sketch>();

            // A curve taken from a sketch segment is in sketch coordinates. The sketch-to-global
            // transform is combined with the inverse so that it too ends up in part space.
            if (profileCurve.Segment is not null)
            {
                beamMatrix = profileCurve.GetSketch().SketchToGlobalTransform.Multiply(beamMatrix);
            }

            profileCurve.RecreateInSketch(sketch, beamMatrix);
        }

        /// <summary>
        /// Needs a non-null planar face and returns null when the face's surface does not meet the
        /// beam curve. Otherwise it takes the first intersection point and the plane's first
        /// parameter vector into global coordinates and draws a line along that vector in a new 3D
        /// sketch in the beam part. It then selects the sketch's plane segment and the point at the
        /// intersection and creates a reference plane perpendicular to the one and coincident with
        /// the other.
        /// </summary>
        public Feature CutBeam(Face face)
        {
            if (face == null)
                throw new ArgumentNullException(nameof(face));
            if (face.GetSurface().IsPlane == false)
                throw new ArgumentException("Face must be planar", nameof(face));

            var doc = ActiveAssembly;
            var doc2 = ActiveDoc;
            var selecter = SelectionManager.CreateSelectData();
            selecter.Mark = 512;
            selecter.Callout = false;

            var skm = doc2.GetSketchManager();
            var surface = face.GetSurface();
            var pts = surface.IntersectCurve(this.Curve.DefiningCurve);
            if (pts.Count < 1)
                return null; // No Intersection
            var intersection = pts.First();
            var refVec = surface.GetPlaneParams().Item1;
            // To global coordinates
            intersection = intersection.Transform(this.Component.Transform);
            refVec = refVec.Transform(this.Component.Transform);

            // Edit beam part and start sketch
            this.Component.SelectStrict(false, selecter);
            doc.EditSelectedPart();
            skm.Insert3DSketch(true);
            skm.AddToDB = true;
            var beamSketch = skm.ActiveSketch;
            var cutLine = skm.CreateLine(intersection, intersection + refVec);
            skm.AddToDB = false;
            skm.InsertSketch(true);
            var plane = beamSketch.GetSketchSegments().Where(segment => segment.GetSegmentType() == SegmentType.Plane).First();
            // The point is matched to the intersection within 1E-6, and First throws if no sketch
            // point is that close.
            var point = beamSketch.GetSketchPoints().Where(pos => pos.Position.DistanceTo(intersection) < 1E-6).First();

            // Select 2 entities orthogonal
            plane.SelectStrict(false, selecter);
            point.SelectStrict(true, selecter);
            // Create Orthogonal plane
            doc.GetEditTarget().GetFeatureManager().CreateRefPlane(
                swRefPlaneReferenceConstraints_e.swRefPlaneReferenceConstraint_Perpendicular, 0.0,
                swRefPlaneReferenceConstraints_e.swRefPlaneReferenceConstraint_Coincident, 0.0, 0, 0.0);

            return null;
        }


        /// <summary>Create a right-handed Vector-Coordinate System with a given Curve.
        /// Where the given curve is the y-axis.</summary>
        private static CoordinateSystem CreateCoordinateSystem(ConstructionCurve curve)
        {
            // Only the fixed x and z axes are used here. The x axis is derived as fixed z crossed
            // with the tangent.
            var (fixedXVector, fixedZVector, _) = PartSettings.Coordinates;

            var startPoint = curve.GetStartPoint();
            var tangent = curve.GetTangentInStart().Normalize();
            var xVector = fixedZVector.Cross(tangent);

            // When the tangent is parallel to fixed z the cross product vanishes. For example,
            // tangent (0,0,1) and fixed z (0,0,1) give length 0, so the fixed x axis is taken
            // instead.
            var definingXVector = xVector.Length() < 1E-6 ? fixedXVector : xVector.Normalize();

            // Computing z from the tangent and the chosen x makes all three axes mutually
            // perpendicular.
            var zVector = tangent.Cross(definingXVector);

            return new CoordinateSystem(definingXVector, zVector, tangent, startPoint);
        }

        /// <summary>
        /// Builds the frame the same way as CreateCoordinateSystem, but at any curve parameter
        /// instead of the start. A null curve throws ArgumentNullException.
        /// </summary>
        public static CoordinateSystem CreateCoordinateSystemInPoint(ConstructionCurve curve, double parameter)
        {
            if (curve is null)
            {
                throw new ArgumentNullException();
            }
            curve.GetBounds();
            var (fixedXVector, fixedZVector, _) = PartSettings.Coordinates;

            var directionPoint = curve.GetPoint(parameter);
            var tangent = curve.GetTangent(parameter);
            var normalizedTangent = tangent.Normalize();
            var xVector = fixedZVector.Cross(normalizedTangent);

            var definingXVector = xVector.Length() < 1E-6 ? fixedXVector : xVector.Normalize();
            var zVector = normalizedTangent.Cross(definingXVector);

            return new CoordinateSystem(definingXVector, zVector, normalizedTangent, directionPoint);
        }

        /// <summary>
        /// Writes the database dimensions into the "Section" sketch. If that fails, LoggedException
        /// aborts creation of the new beam.
        /// </summary>
        private void SetDimensions()
        {
            var dimensions = this.Identifier.BaseDimensions.Dimensions;
            if (!SetSketchDimensions("Section", dimensions))
            {
                throw new LoggedException("Could not set dimension values");
            }
        }

    }
}
