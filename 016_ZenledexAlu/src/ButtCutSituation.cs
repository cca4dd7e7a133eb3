using System;
using System.Linq;
using Zenledex.Core.Numerics;

namespace Zenledex.Alu
{
    /// <summary>
    /// A beam whose end butts against the side of another beam: finds the end to cut and the
    /// side face of the cross beam to cut it at.
    /// </summary>
    public class ButtCutSituation
    {
        private const double Epsilon = 1e-6;

        private readonly AluBeam cutBeam;
        private readonly AluBeam crossBeam;

        /// <summary>
        /// The end to cut; when null, the end nearer to the cross beam's axis is cut.
        /// </summary>
        public BeamEnd? ForceBeamEnd { get; set; }

        public ButtCutSituation(AluBeam cutBeam, AluBeam crossBeam)
        {
            this.cutBeam = cutBeam ?? throw new ArgumentNullException(nameof(cutBeam));
            this.crossBeam = crossBeam ?? throw new ArgumentNullException(nameof(crossBeam));
        }

        /// <summary>
        /// The side plane of the cross beam facing the rest of the cut beam, its normal pointing
        /// towards that rest. Null when the beams are parallel or the cut beam's axis misses that
        /// side of the cross beam.
        /// </summary>
        public Plane? GetCutPlane(out BeamEnd beamEnd)
        {
            beamEnd = BeamEnd.Invalid;
            Position cut = cutBeam.GetPosition();
            Position cross = crossBeam.GetPosition();
            Vector cutAxis = cut.Coords.ZAxis.Normalize();
            Vector crossAxis = cross.Coords.ZAxis.Normalize();
            if (cutAxis.Cross(crossAxis).Length() < Epsilon) return null;

            Point front = cut.Coords.Origin;
            Point back = front.Translate(cutAxis, cut.Length);
            var crossLine = new Line(cross.Coords.Origin, crossAxis);
            beamEnd = ForceBeamEnd ?? (crossLine.DistanceToLine(front) <= crossLine.DistanceToLine(back) ? BeamEnd.Front : BeamEnd.Back);

            // The direction from the cross beam's axis to the part of the cut beam that stays.
            Vector toRest = new Plane(cross.Coords.Origin, crossAxis)
                .ProjectVectorOntoPlane((beamEnd == BeamEnd.Front ? back : front).Subtract(cross.Coords.Origin));

            (double width, double height) = crossBeam.GetTemplate().SectionSize;
            Vector x = cross.Coords.XAxis.Normalize();
            Vector y = cross.Coords.YAxis.Normalize();
            var sides = new[]
            {
                (normal: x, half: width / 2, across: y, acrossHalf: height / 2),
                (normal: x.Scale(-1), half: width / 2, across: y, acrossHalf: height / 2),
                (normal: y, half: height / 2, across: x, acrossHalf: width / 2),
                (normal: y.Scale(-1), half: height / 2, across: x, acrossHalf: width / 2),
            };
            var side = sides.OrderByDescending(s => s.normal.Dot(toRest)).First();
            var plane = new Plane(cross.Coords.Origin.Translate(side.normal, side.half), side.normal);

            Point? hit = plane.Intersect(new Line(front, cutAxis));
            if (hit == null) return null;
            Vector offset = hit.Value.Subtract(cross.Coords.Origin);
            double along = offset.Dot(crossAxis);
            if (along < -Epsilon || along > cross.Length + Epsilon || Math.Abs(offset.Dot(side.across)) > side.acrossHalf + Epsilon)
                return null;
            return plane;
        }
    }
}
