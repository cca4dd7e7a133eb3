/*
 * Turns a named sketch into a marking element. Validate picks the marking type from the sketch
 * feature's name prefix and keeps only the contours built from lines and arcs. The constructor
 * throws unless at least one such contour remains. It then derives the correction transforms and
 * the sketch normal in model space, and wraps each kept contour as a CommonContour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.CompatibilityLayer.Geometry;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Core.Wrapper.Sketches;
using Zenledex.NumericalControl;
using Zenledex.NumericalControl.DSTV;
using Zenledex.NumericalControl.DSTV.BeamHandling;

namespace DStVAssistant.NumericalControl.Markings
{
    public class MarkingSketch : IMarkingElement
    {
        private const string MarkPrefix = "Mark";
        private const string PowderPrefix = "Powder";
        public Vector Normal { get; private set; }
        public List<IContour> Contours { get; private set; }
        public MarkingType MarkingType { get; private set; }
        public Matrix CoEdgeCorrectionTransorm { get; }
        public Matrix EdgeCorrectionTransform { get; }

        public MarkingSketch(Sketch sketch)
        {
            // Validate supplies both the contours and the type here. A name with neither prefix,
            // or a sketch with no all-line-and-arc contour, throws.
            if (!Validate(sketch, out List<SketchContour> validatedContours,out MarkingType markingType))
            {
                throw new ArgumentException("Invalid sketch");
            }

            Component component = sketch.ToFeature().GetComponentOfEntity();

            // Co-edges get the inverse of the owning component's transform, while edges get no
            // correction.
            CoEdgeCorrectionTransorm = component.Transform.Invert();
            EdgeCorrectionTransform = Matrix.Identity;
            this.MarkingType = markingType;

            Vector sketchNormal = Vector.UnitZ;
            // The sketch's local Z axis is mapped into model space by inverting the
            // model-to-sketch transform.
            this.Normal = sketchNormal.Transform(sketch.ModelToSketchTransform.Invert());

            this.Contours = new List<IContour>();
            foreach (SketchContour contour in validatedContours)
            {
                CommonContour commonContour = new CommonContour(contour);
                this.Contours.Add(commonContour);
            }
        }

        /// <summary>
        /// Validates a sketch and collects its contours usable as marking.
        ///
        /// Requirements:
        /// <para>- Name of sketch starts with a specific prefix.</para>
        /// <para>- Uses only lines and arcs</para>
        /// </summary>
        /// <param name="sketch"></param>
        /// <param name="validatedContours"></param>
        /// <returns></returns>
        public static bool Validate(Sketch sketch, out List<SketchContour> validatedContours, out MarkingType markingType)
        {
            static bool ValidateContour(SketchContour contour)
            {
                return contour.GetEdges()
                    .Select(edge => edge.GetCurve().GetCurveType())
                    .Aggregate(true, (acc, next) => acc && next is CurveType.Line or CurveType.Arc);
            }

            validatedContours = new List<SketchContour>();
            string name = sketch.ToFeature().Name;

            // This default only fills the out parameter before the branches, which either set the
            // type again or return false.
            markingType = MarkingType.Text;
            if (name.StartsWith(MarkPrefix))
            {
                markingType = MarkingType.Text;
            }
            else if (name.StartsWith(PowderPrefix))
            {
                markingType = MarkingType.PowderMarking;
            }
            else
            {
                return false;
            }

            List<SketchContour> sketchContours = sketch.GetSketchContours();
            // Contours containing any other curve type are dropped, not rejected. For example, one
            // all-line contour plus one contour with another curve type yields a single contour
            // and true.
            validatedContours = sketchContours.Where(ValidateContour).ToList();
            return validatedContours.Count > 0;  
        }
    }
}
