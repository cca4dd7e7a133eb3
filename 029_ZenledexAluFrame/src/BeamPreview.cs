/*
 * Turns a profile section into extruded preview bodies placed at beam positions and lengthened by
 * the front and back offsets. The section curves are extruded, then each body is moved into the
 * position's coordinate system with its start pushed back by FrontOffset and coloured with the
 * beam preview settings. CreatePreviews does the same for many positions while building the
 * section wrapper only once.
 */
using System;
using System.Collections.Generic;
using Zenledex.Alu;
using Zenledex.Core.Numerics;
using Zenledex.Core.Sw;
using Zenledex.Sections;
using Zenledex.Sections.Sw;

namespace Zenledex.AluFrame
{
    internal sealed class BeamPreview
    {
        private readonly Section section;
        private readonly Addin addin;
        /// <summary>
        /// Extra length added before the position's origin along its Z axis. Set it before creating
        /// previews, because bodies already made keep their size.
        /// </summary>
        internal double FrontOffset { get; set; } = 0d;
        internal double BackOffset { get; set; } = 0d;

        internal BeamPreview(Section section, Addin addin)
        {
            this.section = section ?? throw new ArgumentNullException(nameof(section));
            this.addin = addin ?? throw new ArgumentNullException(nameof(addin));
        }

        internal PreviewBody CreatePreview(Position position)
        {
            if (position is null)
            {
                throw new ArgumentNullException(nameof(position));
            }
            // The offsets extend both ends. For example, Length 1000, FrontOffset 10 and
            // BackOffset 20 give a body 1030 long whose origin is shifted 10 back along Z, so it
            // reaches 1020 past the original origin.
            double length = position.Length + FrontOffset + BackOffset;
            Point origin = position.Coords.Origin.Translate(position.Coords.ZAxis, -FrontOffset);
            Matrix matrix = new Matrix(position.Coords.XAxis, position.Coords.YAxis, position.Coords.ZAxis, origin);

            var modeler = addin.SldWorks.Modeler;
            TrimmedCurve[][] loops = new SwSection(section).GetCurves(modeler);
            TmpBody body = modeler.CreateExtrudedBody(loops, length);
            // The extrusion is made in the section's own frame and only then placed by the matrix
            // built from the position's axes.
            body.ApplyTransformation(matrix);

            return new PreviewBody(body)
            {
                Color = addin.Settings.BeamPreviewColor,
                Transparency = addin.Settings.BeamPreviewTransparency
            };
        }

        internal List<PreviewBody> CreatePreviews(IList<Position> positions)
        {
            if (positions is null)
            {
                throw new ArgumentNullException(nameof(positions));
            }
            var modeler = addin.SldWorks.Modeler;
            SwSection swSection = new SwSection(section);
            List<PreviewBody> bodies = new List<PreviewBody>();

            foreach (Position position in positions)
            {
                double length = position.Length + FrontOffset + BackOffset;
                Point origin = position.Coords.Origin.Translate(position.Coords.ZAxis, -FrontOffset);
                Matrix matrix = new Matrix(position.Coords.XAxis, position.Coords.YAxis, position.Coords.ZAxis, origin);
                // Curves are requested anew for each position, so every body is built from its own
                // set of loops.
                TrimmedCurve[][] loops = swSection.GetCurves(modeler);

                TmpBody body = modeler.CreateExtrudedBody(loops, length);
                body.ApplyTransformation(matrix);
                PreviewBody bodyPreview = new PreviewBody(body)
                {
                    Color = addin.Settings.BeamPreviewColor,
                    Transparency = addin.Settings.BeamPreviewTransparency
                };
                bodies.Add(bodyPreview);
            }
            return bodies;
        }
    }
}
