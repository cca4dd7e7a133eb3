using System;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;

namespace Zenledex.Core.Params {
    public class PlaneFaceEval : IFaceEval {
        private readonly Plane plane;

        /// <param name="root">The root point of the plane (e.g. the evaluation of a point on a plane)</param>
        /// <param name="normal">The normal vector of the root point (e.g. the evaluation of a normal vector on a plane)</param>
        public PlaneFaceEval(Point root, Vector normal) {
            // The normal must be unit length to within 1e-06. For example, a normal of length
            // 1.0000005 passes, while (0, 0, 2) throws.
            if(Math.Abs(1d - normal.Length()) > 1e-06)
                throw new ArgumentException("The normal vector is invalid.", nameof(normal));
            plane = new Plane(root, normal);
        }

        /// <summary>
        /// This overload takes the plane as given and skips the unit-normal check.
        /// </summary>
        public PlaneFaceEval(Plane plane) {
            this.plane = plane;
        }

        /// <summary>
        /// A face matches if it is planar, lies on this plane and has the same normal.
        /// </summary>
        public bool Matches(IFace face) {
            if(face == null)
                throw new ArgumentNullException(nameof(face));
            return face is IPlaneFace planeFace && CoreMath.EqualsRoughly(plane.Normal, planeFace.GetNormal())
                && plane.IsPointOnPlane(planeFace.GetRoot());
        }
    }
}
