/*
 * Turns a blind extrude cut into BlindCutData expressed in the joint's frame. It checks the cut,
 * finds its 2D sketch and the plane face the sketch lies on, and maps the origin, normal and
 * sketch section through the inverse of the joint transform. Each failed check raises a
 * CutDraftException carrying its own error. Component reports which component the cut acts on.
 */
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Enums;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;
using Zenledex.Sections;
using Zenledex.Sections.Exceptions;

namespace Zenledex.Alu {
    internal class BlindCutDraft {
        private readonly IExtrudeCut extrudeCut;
        private readonly IEnumerable<IComponent> faceComponents;
        private readonly Matrix jointTransform;
        internal BlindCutDraft(IExtrudeCut extrudeCut, IEnumerable<IComponent> faceComponents,
                Matrix jointTransform) {
            this.extrudeCut = extrudeCut;
            this.faceComponents = faceComponents;
            this.jointTransform = jointTransform;
        }
        internal BlindCutData Data() {
            // The inverse maps model coordinates into the joint's local frame, so the origin,
            // normal and section all end up in the same frame.
            Matrix inverse = jointTransform.Invert();
            if (extrudeCut.GetEnd() != ExtrudeEnd.Blind)
                throw new CutDraftException(ExtrudeCutDraftErrors.ExtrudeEndNotBlind);
            double depth = extrudeCut.GetDepth();
            // Only the first sketch sub-feature is used; its object type guards the cast below.
            IFeature sketchFeature = extrudeCut.GetSubFeatures().FirstOrDefault(f => f.GetObjectType() ==
                ObjectType.Sketch);
            if (sketchFeature == null) throw new CutDraftException(ExtrudeCutDraftErrors.NoSketch);
            ISketch sketch = (ISketch)sketchFeature;
            if (sketch.Is3D()) throw new CutDraftException(ExtrudeCutDraftErrors.SketchIs3D);
            IPlaneFace face = SketchFace(sketch);
            if (face == null) throw new CutDraftException(ExtrudeCutDraftErrors.NoSketchFace);
            Point origin = face.GetRoot();
            Point transOrigin = origin.Transform(inverse);
            Vector normal = face.GetNormal();
            Vector transNormal = normal.Transform(inverse);
            try {
                // Unsupported segments in the sketch geometry are reported as invalid sketch
                // geometry instead of escaping as a section exception.
                Section section = new Sketch(sketch).GetSection(true).Transform(inverse);
                return new BlindCutData(depth, transOrigin, transNormal, section);
            }
            catch (Zenledex.Sections.Exceptions.UnsupportedSegmentException) {
                throw new CutDraftException(ExtrudeCutDraftErrors.InvalidSketchGeometry);
            }
        }
        /// <summary>
        /// Face components are tried in order, and the first one on which the sketch finds a face
        /// wins. With no components or no match, it falls back to the sketch's own face.
        /// </summary>
        private IPlaneFace SketchFace(ISketch sketch) {
            if (faceComponents != null) {
                foreach (IComponent component in faceComponents) {
                    IPlaneFace face = sketch.FindFace(component);
                    if (face != null) {
                        return face;
                    }
                }
            }
            return sketch.GetFace();
        }
        internal IComponent Component() {
            // Uses the component of the cut's first face; a null component is rejected.
            IComponent component = extrudeCut.GetFaces()[0].GetComponent();
            if (component == null) throw new CutDraftException(
                ExtrudeCutDraftErrors.NoAffectedComponent);
            return component;
        }
    }
}
