using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Sketches;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using System;
using System.Linq;

namespace DStVAssistant.NumericalControl.Signatures {

    /// <summary>
    /// Represents a signature sketch
    /// </summary>
    public class SignatureSketch : ISignatureElement {

        private const string NamePrefix = "Signature";

        private readonly Sketch sketch;

        // Sketch elements for the signature
        private readonly SketchLine line;
        private readonly SketchText text;

        /// <inheritdoc/>
        public string Text => text.Text;

        /// <inheritdoc/>
        public Vector Orientation { get; private set; }

        /// <inheritdoc/>
        public Point Position { get; private set; }

        /// <inheritdoc/>
        public Vector Normal { get; private set; }

        /// <inheritdoc/>
        public double TextHeight => text.GetTextFormat().CharHeight * 1000;

        /// <summary>
        /// Creates an instance of the <see cref="SignatureSketch"/> class.
        /// </summary>
        /// <exception cref="ArgumentException"/>
        public SignatureSketch(Sketch sketch) {

            // Check the sketch is a valid signature sketch
            if (!Validate(sketch, out line, out text))
                throw new ArgumentException("Invalid sketch");

            // The sketch is kept only as a reference. All derived values are captured at
            // construction and are not refreshed if the sketch is edited later.
            this.sketch = sketch;

            // The direction runs from the line's start to its end and is normalized to unit
            // length. For example, a line from (0,0) to (3,4) gives (0.6,0.8).
            Orientation = line.GetEnd().Subtract(line.GetStart()).Normalize();
            // The anchor point of the text is used as the signature position, not the line.
            Position = text.Coordinates;
            // This is the plane normal in sketch space, before the transform below is applied.
            Normal = Vector.UnitZ;

            // Transform the elements to the sketch coordinate system
            Transform(sketch.ModelToSketchTransform.Invert());

        }

        /// <summary>
        /// Returns true if the given sketch is a valid signature sketch.
        /// The correct segment elements are returned through the out parameters.
        /// </summary>
        public static bool Validate(Sketch sketch, out SketchLine sketchLine, out SketchText sketchText) {

            // Both out values are null on every early return.
            sketchLine = null;
            sketchText = null;

            // Sketches are entitled to start with the correct prefix
            if (!sketch.ToFeature().Name.StartsWith(NamePrefix))
                return false;

            // A valid signature sketch has exactly one line and one text. A sketch with two lines
            // or two texts fails the null check at the end.
            var segments = sketch.GetSketchSegments();

            // Exactly 2 sketch elements
            if (segments.Length != 2)
                return false;

            // Get the line segment
            sketchLine = segments.FirstOrDefault(seg => seg.GetSegmentType() == SegmentType.Line)?.ToSketchLine();

            // Get the text segment
            sketchText = segments.FirstOrDefault(seg => seg.GetSegmentType() == SegmentType.Text)?.ToSketchText();

            // Both segments must be found. The length check above guarantees that there is nothing
            // else in the sketch.
            return sketchLine != null && sketchText != null;

        }

        /// <inheritdoc/>
        public void Transform(Matrix matrix) {
            // Orientation, Position and Normal must be transformed together so that they stay in
            // the same coordinate system.
            Orientation = Orientation.Transform(matrix);
            Position = Position.Transform(matrix);
            Normal = Normal.Transform(matrix);
        }

    }

}
