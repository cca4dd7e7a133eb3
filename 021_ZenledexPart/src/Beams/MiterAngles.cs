/*
 * Computes four miter angles, in radians, from a beam's start and end reference point triples in
 * beam-local coordinates. Each angle is the arc cosine between a normalized direction at one end
 * and the local X or Y unit axis, and the Z component of that direction sets its sign. For beams
 * whose identifier reports type Kastenbiegen, the front and end values are swapped and negated.
 */
using Zenledex.Core.Common.Steel;
using Zenledex.Core.Numerics;
using Zenledex.Part.Beams.Allarel;
using System;

namespace Zenledex.Part.Beams
{
    public readonly struct MiterAngles
    {
        public readonly double FrontFlangeAngle;
        public readonly double FrontWebAngle;
        public readonly double EndFlangeAngle;
        public readonly double EndWebAngle;

        /// <summary>
        /// Local points (global false) are used so the directions compare directly against the unit
        /// axes, with no Component transform applied.
        /// </summary>
        public MiterAngles(IBaseBeam beam)
        {
            var triple1 = beam.GetAllStartPoints(false);
            (Point start, Point startX, Point startY) = triple1;

            var triple2 = beam.GetAllEndPoints(false);
            (Point end, Point endX, Point endY) = triple2;

            //Calculate uextuded start/ end vectors
            Vector StartYtoEnd = startY.Subtract(start).Normalize();
            Vector StartXtoEnd = startX.Subtract(start).Normalize();
            Vector EndYtoStart = endY.Subtract(end).Normalize();
            Vector EndXtoStart = endX.Subtract(end).Normalize();

            //Calculate angles
            FrontFlangeAngle = Math.Acos(StartXtoEnd.Dot(Vector.UnitX));
            EndFlangeAngle = Math.Acos(EndXtoStart.Dot(Vector.UnitX));
            // Sign rule: a direction with Z >= 0 gives a negative angle. Example: direction (0.6,
            // 0, 0.8) gives acos(0.6) ≈ 0.927, which is stored as -0.927.
            FrontFlangeAngle *= StartXtoEnd.Z >= 0 ? -1 : 1;
            EndFlangeAngle *= EndXtoStart.Z >= 0 ? -1 : 1;
            FrontWebAngle = Math.Acos(StartYtoEnd.Dot(Vector.UnitY));
            EndWebAngle = Math.Acos(EndYtoStart.Dot(Vector.UnitY));
            FrontWebAngle *= StartYtoEnd.Z >= 0 ? -1 : 1;
            EndWebAngle *= EndYtoStart.Z >= 0 ? -1 : 1;
            
            // Any exception while reading the identifier is caught and ignored, which leaves the
            // unswapped angles in place.
            try
            {
                if (beam is IHasBeamIdentifier beamIdentifier && beamIdentifier.Identifier.Type == BeamType.Kastenbiegen)
                {
                    //swap angles on kastenbiegen beams (values are flipped)
                    double tmp = EndWebAngle;
                    // Swap with negation: a front web angle of 0.2 and an end web angle of 0.5
                    // become a front of -0.5 and an end of -0.2.
                    EndWebAngle = -FrontWebAngle;
                    FrontWebAngle = -tmp;

                    tmp = EndFlangeAngle;
                    EndFlangeAngle = -FrontFlangeAngle;
                    FrontFlangeAngle = -tmp;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
