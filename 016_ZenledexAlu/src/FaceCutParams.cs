/*
 * Collects the beams to be cut by one plane, taken from either a planar face or a plane object,
 * and records the beam end each cut applies to. CutPlane rebuilds the plane from its source on
 * every call and negates the normal when Reverse is set. AddBeam intersects that plane with the
 * beam's axis and then picks an end. If the plane crosses the beam, it prefers the end the normal
 * points toward and falls back to the other end when too little material would remain. Otherwise
 * it takes the nearer end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Enums;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;

namespace Zenledex.Alu
{
    public class FaceCutParams
    {
        /// <summary>
        /// Maps each added beam to the end at which it is cut. Adding the same beam again
        /// overwrites its earlier entry.
        /// </summary>
        public Dictionary<AluBeam, BeamEnd> Beams { get; }

        public IModelObject SrcObject { get; }
        public ObjectType SrcType { get; }

        public bool Reverse { get; }

        public FaceCutParams(IPlaneFace face, bool reverse)
        {
            SrcObject = face ?? throw new ArgumentNullException(nameof(face));
            SrcType = face.GetObjectType();
            Reverse = reverse;
            Beams = new Dictionary<AluBeam, BeamEnd>();
        }


        public FaceCutParams(IPlane plane, bool reverse)
        {
            SrcObject = plane ?? throw new ArgumentNullException(nameof(plane));
            SrcType = plane.GetObjectType();
            Reverse = reverse;
            Beams = new Dictionary<AluBeam, BeamEnd>();
        }

        public Plane CutPlane()
        {
            // Reverse only negates the normal. The plane's point stays the same.
            double rev = Reverse ? -1.0 : 1.0;

            switch (SrcType)
            {
                case ObjectType.PlaneFace:
                {
                    IPlaneFace face = (IPlaneFace) SrcObject;

                    Point cutPoint = face.GetRoot();
                    Vector cutNormal = face.GetNormal();

                    return new Plane(cutPoint, cutNormal.Scale(rev));
                }
                case ObjectType.Plane:
                {
                    IPlane plane = (IPlane) SrcObject;

                    (Point cutPoint, Vector cutNormal) = plane.GetCoords();

                    return new Plane(cutPoint, cutNormal.Scale(rev));
                }
                default:
                    // Only PlaneFace and Plane sources are handled. Any other object type throws
                    // here, and so does AddBeam, which calls this method.
                    throw new Exception($"Invalid plane type {SrcType.ToString()}");
            }
        }

        public void AddBeam(AluBeam beam)
        {
            if (beam == null) throw new ArgumentNullException(nameof(beam));

            // The plane is rebuilt from its source at this moment, so the end chosen for a beam
            // reflects the source's geometry when the beam is added.
            Plane cutPlane = CutPlane();

            CoordinateSystem beamCoords = beam.Component.GetTransform().GetCoordinateSystem();

            // The beam axis runs through the origin of the component's coordinate system, along
            // its Z axis.
            Line beamAxis = new Line(beamCoords.Origin, beamCoords.ZAxis);

            Point? cutCenter = cutPlane.Intersect(beamAxis);

            // A null intersection means the axis never meets the plane. This is reported as
            // BeamParallel, and nothing is added to Beams.
            if (cutCenter == null)
            {
                throw new CutParamsException(BeamCutError.BeamParallel);
            }

            Plane frontPlane = beam.GetFrontPlane();
            Plane backPlane = beam.GetBackPlane();

            // Decides whether cutting at cutEnd would leave no material at the section's edges.
            // Four points lie w/2 along X and h/2 along Y on each side of the axis. Each point is
            // projected along the axis onto the roof plane and then onto the cut plane. If any
            // vector from cut to roof points against cutNormal, or is shorter than 1e-06, the
            // remaining length at that point is zero or negative.
            bool CutTooShort(BeamEnd cutEnd, Vector cutNormal)
            {
                (double w, double h) = beam.GetTemplate().SectionSize;

                Point pc1 = beamCoords.Origin.Translate(beamCoords.XAxis, w / 2.0);
                Point pc2 = pc1.Translate(beamCoords.XAxis, -w);

                Point pc3 = beamCoords.Origin.Translate(beamCoords.YAxis, h / 2.0);
                Point pc4 = pc3.Translate(beamCoords.YAxis, -h);

                Plane roofPlane;

                // The roof is the end plane opposite the cut end: the back plane when the front is
                // cut, and the front plane when the back is cut.
                switch (cutEnd)
                {
                    case BeamEnd.Front:
                        roofPlane = backPlane;
                        break;
                    case BeamEnd.Back:
                        roofPlane = frontPlane;
                        break;
                    default:
                        throw new Exception("Invalid enum value.");
                }

                // All projection lines run parallel to the beam axis, so each roof point and its
                // matching cut point differ only along the axis.
                Point p1 = roofPlane.Intersect(new Line(pc1, beamAxis.Direction)).Value;
                Point p2 = roofPlane.Intersect(new Line(pc2, beamAxis.Direction)).Value;
                Point p3 = roofPlane.Intersect(new Line(pc3, beamAxis.Direction)).Value;
                Point p4 = roofPlane.Intersect(new Line(pc4, beamAxis.Direction)).Value;

                Point pcc1 = cutPlane.Intersect(new Line(p1, beamAxis.Direction)).Value;
                Point pcc2 = cutPlane.Intersect(new Line(p2, beamAxis.Direction)).Value;
                Point pcc3 = cutPlane.Intersect(new Line(p3, beamAxis.Direction)).Value;
                Point pcc4 = cutPlane.Intersect(new Line(p4, beamAxis.Direction)).Value;

                Vector v1 = p1.Subtract(pcc1);
                Vector v2 = p2.Subtract(pcc2);
                Vector v3 = p3.Subtract(pcc3);
                Vector v4 = p4.Subtract(pcc4);

                // For example, if a point lies 50 units from the cut toward the roof, v =
                // 50·normal, and that point passes. If the tilted cut plane reaches past the roof
                // at one corner, that corner gives a negative dot product and the whole test
                // returns true.
                return v1.Dot(cutNormal) < 0 || v1.Length() < 1e-06 ||
                       v2.Dot(cutNormal) < 0 || v2.Length() < 1e-06 ||
                       v3.Dot(cutNormal) < 0 || v3.Length() < 1e-06 ||
                       v4.Dot(cutNormal) < 0 || v4.Length() < 1e-06;
            }

            // Compares the vectors from the cut centre to the points where the axis meets the
            // front plane and the back plane.
            BeamEnd CutEnd()
            {
                Vector casDir = frontPlane.Intersect(beamAxis).Value.Subtract(cutCenter.Value);
                Vector caeDir = backPlane.Intersect(beamAxis).Value.Subtract(cutCenter.Value);

                // The vectors point in opposite directions only when the cut centre lies between
                // the front and back planes, that is, when the plane crosses the beam.
                if (casDir.Dot(caeDir) < 0.0)
                {
                    //across plate

                    BeamEnd preferredPreferredEnd = cutPlane.Normal.Dot(beamAxis.Direction) > 0.0
                        ? BeamEnd.Front
                        : BeamEnd.Back;

                    // The other end is then tested with the normal negated, because the remaining
                    // material lies on the opposite side of the plane. If both ends fail, the cut
                    // throws BeamTooShort.
                    if (CutTooShort(preferredPreferredEnd, cutPlane.Normal))
                    {
                        preferredPreferredEnd = preferredPreferredEnd == BeamEnd.Front
                            ? BeamEnd.Back
                            : BeamEnd.Front;

                        if (CutTooShort(preferredPreferredEnd, cutPlane.Normal.Scale(-1.0)))
                        {
                            throw new CutParamsException(BeamCutError.BeamTooShort);
                        }
                    }

                    return preferredPreferredEnd;
                }
                else
                {
                    // Same-direction vectors mean the plane lies beyond both ends, so the nearer
                    // end is chosen. For example, distances of 10 to the front and 510 to the back
                    // give Front.
                    return casDir.Length() < caeDir.Length() ? BeamEnd.Front : BeamEnd.Back;
                }
            }

            // Any CutParamsException is thrown before this assignment, so a failed add leaves
            // Beams as it was.
            Beams[beam] = CutEnd();
        }

        public void RemoveBeam(AluBeam beam)
        {
            if (beam == null) throw new ArgumentNullException(nameof(beam));

            // Removing a beam that is not present does nothing.
            Beams.Remove(beam);
        }
    }
}
