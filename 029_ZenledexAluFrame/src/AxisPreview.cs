/*
 * Builds thin cylinder preview bodies that show an axis, either along its whole length or along
 * one half, coloured with the axis preview settings.
 */
using System;

namespace Zenledex.AluFrame
{
    internal class AxisPreview
    {
        /// <summary>
        /// Cylinder radius in model units; it does not depend on the axis length.
        /// </summary>
        private const double Radius = 0.0025;
        private readonly Addin addin;

        internal AxisPreview(Addin addin)
        {
            this.addin = addin ?? throw new ArgumentNullException(nameof(addin));
        }

        internal PreviewBody CreatePreview(Alu.Axis axis)
        {
            if (axis is null)
            {
                throw new ArgumentNullException(nameof(axis));
            }
            Core.Sw.Modeler modeler = addin.SldWorks.Modeler;
            Core.Numerics.Line line = axis.GetLine();
            double length = axis.EndPoint.Subtract(axis.StartPoint).Length();
            Core.Sw.TmpBody body = modeler.CreateCylinder(line.Point, line.Direction, Radius, length);
            return new PreviewBody(body)
            {
                Color = addin.Settings.AxisPreviewColor,
                Transparency = addin.Settings.AxisPreviewTransparency
            };
        }

        /// <summary>
        /// Covers half the axis: the cylinder is half the axis length long, so the local "radius"
        /// is that half length, not a radius. For BeamEnd.End the origin moves by that half length
        /// along the direction; for example, a 0.8 axis gives a 0.4 cylinder that starts 0.4 along
        /// from the line's point.
        /// </summary>
        internal PreviewBody CreatePreview(Alu.Axis axis, Alu.BeamEnd beamEnd)
        {
            if (axis is null)
            {
                throw new ArgumentNullException(nameof(axis));
            }
            // Rejects values cast from integers that match no BeamEnd member.
            if (!Enum.IsDefined(typeof(Alu.BeamEnd), beamEnd))
            {
                throw new ArgumentOutOfRangeException(nameof(beamEnd));
            }
            Core.Sw.Modeler modeler = addin.SldWorks.Modeler;
            Core.Numerics.Line line = axis.GetLine();
            double radius = axis.EndPoint.Subtract(axis.StartPoint).Length() / 2;
            Core.Numerics.Point origin = line.Point;
            if (beamEnd == Alu.BeamEnd.End)
            {
                origin = origin.Translate(line.Direction, radius);
            }
            Core.Sw.TmpBody body = modeler.CreateCylinder(origin, line.Direction, Radius, radius);
            return new PreviewBody(body)
            {
                Color = addin.Settings.AxisPreviewColor,
                Transparency = addin.Settings.AxisPreviewTransparency
            };
        }
    }
}
