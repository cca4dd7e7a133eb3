/*
 * Shows a joint part as a box preview: the part's bounding box is built as a temporary body and
 * placed by combining the part's own transform with the given one.
 */
using System;
using Zenledex.Alu;
using Zenledex.Core.Numerics;

namespace Zenledex.AluFrame
{
    internal class PartPreview
    {
        private readonly Addin addin;

        internal PartPreview(Addin addin)
        {
            this.addin = addin ?? throw new ArgumentNullException(nameof(addin));
        }

        internal PreviewBody CreatePreview(JointPartData part, Matrix transform)
        {
            // The part transform is the left operand of the multiplication, and the joint-level
            // transform passed in is the right operand.
            Matrix matrix = part.Transform.Multiply(transform);
            (Point min, Point max) = part.Part.Box;
            var body = addin.SldWorks.Modeler.CreateBox(min, max);
            body.ApplyTransformation(matrix);

            return new PreviewBody(body)
            {
                Color = addin.Settings.PartPreviewColor,
                Transparency = addin.Settings.PartPreviewTransparency
            };
        }
    }
}
