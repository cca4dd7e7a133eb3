/*
 * Keeps one transparent sheet preview per beam of a face cut, in step with the cut parameters.
 * AddBeam and RemoveBeam first update the FaceCutParams and then show or hide that beam's preview,
 * while Clear hides and forgets every preview but leaves the parameters alone. The cut plane is
 * computed once in the constructor, so each later preview is projected onto the plane the
 * parameters gave then. Previews are displayed against the component passed as binding.
 */
using Zenledex.Alu;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;

using System.Collections.Generic;

namespace Zenledex.AluFrame.Classes
{
    internal class FaceCutPreviews
    {
        internal readonly FaceCutParams CutParams;
        internal readonly Addin Addin;
        internal readonly Plane CutPlane;

        private readonly Dictionary<AluBeam, PreviewBody> Previews;
        private readonly IComponent Binding;

        internal FaceCutPreviews(FaceCutParams cutParams, Addin addin, IComponent binding)
        {
            CutParams = cutParams;
            Addin = addin;
            CutPlane = cutParams.CutPlane();
            Previews = new Dictionary<AluBeam, PreviewBody>();
            Binding = binding;
        }

        internal void Clear()
        {
            foreach (var preview in Previews.Values)
                preview?.Hide();
            Previews.Clear();
        }

        /// <summary>
        /// Adds the beam to the cut parameters (which throw for a parallel or too short beam) and
        /// shows its section projected along the beam axis onto the cut plane.
        /// </summary>
        internal void AddBeam(AluBeam beam)
        {
            // Called first, so a beam the parameters reject throws before any preview is built or
            // stored.
            CutParams.AddBeam(beam);

            (double w, double h) = beam.GetTemplate().SectionSize;
            CoordinateSystem coords = beam.Component.GetTransform().GetCoordinateSystem();
            var corners = new List<Point>();
            // The four sign pairs walk the section rectangle's corners in order around its edge;
            // for example, a 40 x 80 section gives corners at x = ±20 and y = ±40 in the beam's
            // local X/Y plane.
            foreach ((double x, double y) in new[] { (-1.0, -1.0), (1.0, -1.0), (1.0, 1.0), (-1.0, 1.0) })
            {
                Point corner = coords.Origin.Translate(coords.XAxis, x * w / 2.0).Translate(coords.YAxis, y * h / 2.0);
                // Each corner is moved along the beam axis (Z) until it meets the cut plane; Value
                // relies on an intersection existing, which CutParams.AddBeam's check for parallel
                // beams is there to ensure.
                corners.Add(CutPlane.Intersect(new Line(corner, coords.ZAxis)).Value);
            }
            var preview = new PreviewBody(Addin.SldWorks.Modeler.CreatePlanarSheet(corners))
            {
                Color = Addin.Settings.AxisPreviewColor,
                Transparency = Addin.Settings.CutPreviewTransparency
            };
            preview.Display(Binding);
            Previews[beam] = preview;
        }

        internal void RemoveBeam(AluBeam beam)
        {
            CutParams.RemoveBeam(beam);

            // Hides and removes only a stored preview; the cut parameters above are updated either
            // way.
            if (Previews.TryGetValue(beam, out PreviewBody? preview))
            {
                preview?.Hide();
                Previews.Remove(beam);
            }
        }
    }
}
