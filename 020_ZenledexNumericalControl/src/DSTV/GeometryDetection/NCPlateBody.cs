using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Common.Geometry.Faces;
using Zenledex.Core.Numerics;
using Zenledex.NumericalControl.DSTV.GeometryDetection.DataStructures;
using System.Linq;

namespace Zenledex.NumericalControl.DSTV.GeometryDetection
{
    /// <summary>
    /// Geometric plate (sheet) representation suitable for generating DSTV boundary and bore hole description
    /// </summary>
    public class NCPlateBody
    {
        // Plate direction set by user, but must be orthogonal to the plate normal.
        public Vector LengthwiseOrientation { get; private set; }
        public Vector PlateNormal { get; private set; }
        public IBody PlateBody { get; private set; }

        public NCPlateBody(IBody plateBody, Vector lengthwiseOrientation, Vector plateNormal)
        {
            // Rejects input whose vectors are not within 1e-06 of perpendicular, measured on the
            // raw dot product, so the test runs before normalizing and long input vectors make it
            // stricter.
            if (System.Math.Abs(lengthwiseOrientation.Dot(plateNormal)) > 1e-06)
                throw new System.ArgumentException("Length and normal vector must be perpendicular");

            // The body is copied before it is stored, so later edits to the caller's body do not
            // change the faces this plate reads.
            PlateBody = plateBody?.Copy() ?? throw new System.ArgumentNullException(nameof(plateBody));
            // Stored normalized so dot products against these vectors can be read directly as
            // cosines.
            LengthwiseOrientation = lengthwiseOrientation.Normalize();
            PlateNormal = plateNormal.Normalize();
        }

        private void GetContourDescriptions()
        {

        }

        /// <summary>
        /// Get the plate face with the largest area with corresponding orientation to the given vector
        /// </summary>
        /// <param name="normal">The normal to compare to</param>
        /// <returns>The dominant plate face</returns>
        private IPlaneFace GetDominantFace(Vector normal)
        {
            // Keeps only planar faces whose normal is within 1e-06 of the given direction. That
            // test assumes the given normal is of unit length. First throws when no face matches,
            // including for a body with no planar faces.
            return PlateBody.GetFaces()
                            .Where(face => face is IPlaneFace)
                            .Cast<IPlaneFace>()
                            .Where(face => 1 - face.Normal.Dot(normal) < 1e-06)
                            .OrderByDescending(face => face.Area)
                            .First();

        }

        
    }
}
