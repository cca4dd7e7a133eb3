using Zenledex.Core.Numerics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.Core.Wrapper
{
    public class Surface
    {
        internal readonly SolidWorks.Interop.sldworks.Surface surface;

        protected Surface(SolidWorks.Interop.sldworks.Surface surface)
        {
            this.surface = surface;
        }
        /// <summary>
        /// A null input gives back null instead of a wrapper around nothing.
        /// </summary>
        public static Surface Convert(SolidWorks.Interop.sldworks.Surface surface) => surface != null ? new Surface(surface) : null;


        #region Surface Type Checks

        /// <summary>
        /// Checks to see if this surface is of the type indicated.
        /// </summary>
        /// <returns>True if the surface is planar, false otherwise</returns>
        public bool IsPlane => surface.IsPlane();

        /// <summary>
        /// Checks to see if this surface is of the type indicated.
        /// </summary>
        /// <returns>True if the surface is conic, false otherwise</returns>
        public bool IsCone => surface.IsCone();

        /// <summary>
        /// Checks to see if this surface is of the type indicated.
        /// </summary>
        /// <returns>True if the surface is cylindric, false otherwise</returns>
        public bool IsCylinder => surface.IsCylinder();

        /// <summary>
        /// Checks to see if this surface is of the type indicated.
        /// </summary>
        /// <returns>True if the surface is a torus, false otherwise</returns>
        public bool IsTorus => surface.IsTorus();

        /// <summary>
        /// Checks to see if this surface is of the type indicated.
        /// </summary>
        /// <returns>True if the surface is spherical, false otherwise</returns>
        public bool IsSphere => surface.IsSphere();

        /// <summary>
        /// Checks to see if this surface is of the type indicated.
        /// </summary>
        /// <returns>True if the surface is a generic parametric surface, false otherwise</returns>
        public bool IsParametric => surface.IsParametric();

        #endregion

        #region Surface Parameter Getting Functions

        /// <summary>
        /// Gets the normal vector of the planar surface which can be used to construct a curve using sheet metal face.
        /// </summary>
        /// <returns>A tuple containing:
        /// <list type="bullet">
        /// <item>
        /// <term>vector</term>
        /// <description>The normal vector of the plane</description>
        /// </item>
        /// <item>
        /// <term>point</term>
        /// <description>The start location of where the vector is normal to</description>
        /// </item>
        /// </list>
        /// </returns>
        /// <exception cref="InvalidOperationException">Thrown when the surface is not a plane</exception>
        public (Vector vector, Point point) GetPlaneParams()
        {
            if (!IsPlane) throw new InvalidOperationException("Surface is not a plane");

            // PlaneParams holds the normal in entries 0 to 2 and a point on the plane in entries 3
            // to 5.
            double[] dParams = surface.PlaneParams;
            Vector vector = new Vector(dParams[0], dParams[1], dParams[2]);
            Point point = new Point(dParams[3], dParams[4], dParams[5]);

            return (vector, point);
        }

        /// <summary>
        /// Gets cone creation parameters which can be used with IMathUtility::CreateCone method.
        /// </summary>
        /// <returns>A tuple containing:
        /// <list type="bullet">
        /// <item>
        /// <term>point</term>
        /// <description>The start location of the cone's axis</description>
        /// </item>
        /// <item>
        /// <term>conicAxis</term>
        /// <description>The axis about which the cone is defined</description>
        /// </item>
        /// <item>
        /// <term>angle</term>
        /// <description>The angle (in radians) between the cone's axis and its surface</description>
        /// </item>
        /// <item>
        /// <term>radius</term>
        /// <description>The radius in the direction of the cone's defining axis</description>
        /// </item>
        /// <item>
        /// <term>referenceAxis</term>
        /// <description>The 3rd axis for constructing a local coordinate system on a cone or torus</description>
        /// </item>
        /// </list>
        /// </returns>
        /// <exception cref="InvalidOperationException">Thrown when the surface is not a cone</exception>
        public (Point point, Vector conicAxis, double angle, double radius, Vector referenceAxis) GetConeParams()
        {
            if (!IsCone) throw new InvalidOperationException("Surface is not a cone");

            // Indices 0 to 10 are read: origin, axis, angle, radius, then the reference axis.
            double[] dParams = surface.ConeParams2;
            Point point = new Point(dParams[0], dParams[1], dParams[2]);
            Vector conicAxis = new Vector(dParams[3], dParams[4], dParams[5]);
            double angle = dParams[6];
            double radius = dParams[7];
            Vector referenceAxis = new Vector(dParams[8], dParams[9], dParams[10]);

            return (point, conicAxis, angle, radius, referenceAxis);
        }

        /// <summary>
        /// Gets cylinder creation parameters which can be used with the CreateCylinder2 method.
        /// </summary>
        /// <returns>A tuple containing:
        /// <list type="bullet">
        /// <item>
        /// <term>point</term>
        /// <description>The start location of the cylinder axis</description>
        /// </item>
        /// <item>
        /// <term>cylinderAxis</term>
        /// <description>The axis of the cylinder</description>
        /// </item>
        /// <item>
        /// <term>radius</term>
        /// <description>The radius of the cylinder</description>
        /// </item>
        /// </list>
        /// </returns>
        /// <exception cref="InvalidOperationException">Thrown when the surface is not a cylinder</exception>
        public (Point point, Vector cylinderAxis, double radius) GetCylinderParams()
        {
            if (!IsCylinder) throw new InvalidOperationException("Surface is not a cylinder");

            // Indices 0 to 6 are read: a point on the axis, the axis direction, then the radius.
            double[] dParams = surface.CylinderParams;
            Point point = new Point(dParams[0], dParams[1], dParams[2]);
            Vector cylinderAxis = new Vector(dParams[3], dParams[4], dParams[5]);
            double radius = dParams[6];

            return (point, cylinderAxis, radius);
        }

        /// <summary>
        /// Gets spherical surface parameters which can be used to reconstruct a spherical surface.
        /// </summary>
        /// <returns>A tuple containing:
        /// <list type="bullet">
        /// <item>
        /// <term>center</term>
        /// <description>The center point of the sphere</description>
        /// </item>
        /// <item>
        /// <term>diameter</term>
        /// <description>The diameter of the sphere</description>
        /// </item>
        /// </list>
        /// </returns>
        /// <exception cref="System.InvalidOperationException">Thrown when the surface is not a sphere</exception>
        public (Point center, double diameter) GetSphereParams()
        {
            if (!IsSphere) throw new System.InvalidOperationException("Surface is not a sphere");

            // Index 3 is returned as the diameter under the name the tuple gives it.
            double[] dParams = surface.SphereParams;
            Point center = new Point(dParams[0], dParams[1], dParams[2]);
            double diameter = dParams[3];

            return (center, diameter);
        }


        // Allows user to create bodies with the indicated surface as a trimmed area
        public Body CreateTrimmedSheetWithParams(bool preserveAnalyticCurves, params IEnumerable<TrimmedCurve>[] trimmedCurves)
            => CreateTrimmedSheet(preserveAnalyticCurves, trimmedCurves);

        // Allows user to create bodies with the indicated surface as a trimmed area (used for
        // lofting operations)
        public Body CreateTrimmedSheet(bool preserveAnalyticCurves,
            IEnumerable<IEnumerable<TrimmedCurve>> trimmedCurves)
        {
            // An empty outer sequence would make Aggregate throw, so it is rejected here with a
            // clearer message.
            if (!trimmedCurves.Any()) throw new ArgumentException("trimmedCurves has to have at least one element.");

            // Joins the loops into one flat array with a null between each pair of loops, for
            // example loops of 3 and 2 curves give 3 curves, null, 2 curves, six entries in all.
            // No null is added before the first loop or after the last one.
            var curves = trimmedCurves.Aggregate((aggregate, nextElement) => aggregate.Append(null).Concat(nextElement))
                .Select(c => c?.curve).ToArray();

            // Uses a fixed tolerance of 1e-05 for the trimmed sheet, and the result is handed to
            // Body.Converter.Convert unchanged.
            SolidWorks.Interop.sldworks.Body2 body = surface.CreateTrimmedSheet5(curves, preserveAnalyticCurves, 1e-05);

            return Body.Converter.Convert(body);
        }

        // Returns the main plane parameters of this surface (if it is a planar surface)
        public Plane GetPlane()
        {
            if (!IsPlane)
                throw new Exception("GetPlane cannot be called when surface is not a plane");

            double[] dParams = surface.PlaneParams;

            // Takes the same entries as GetPlaneParams in the opposite order, because Plane takes
            // the origin first.
            var origin = new Point(dParams[3], dParams[4], dParams[5]);
            var normal = new Vector(dParams[0], dParams[1], dParams[2]);

            return new Plane(origin, normal);
        }

        /// <summary>
        /// Gets the type of this surface
        /// </summary>
        /// <returns>A enum SurfaceType which specifies the type of this surface,
        /// returns the type Foreign if this surface cannot be specified.</returns>
        public SurfaceType GetSurfaceType()
        {
            // The checks run in a fixed order and the first match wins, so a surface that answers
            // true to more than one check reports the earliest type.
            if (IsPlane) return SurfaceType.Plane;
            if (IsCone) return SurfaceType.Cone;
            if (IsSphere) return SurfaceType.Sphere;
            if (IsCylinder) return SurfaceType.Cylinder;
            if (IsTorus) return SurfaceType.Torus;
            if (IsParametric) return SurfaceType.Parametric;

            return SurfaceType.Foreign;
        }

        public List<Point> IntersectCurve(Curve curve)
        {
            // The curve is bounded by its own parameter range, and the search takes the points at
            // UMin and UMax as its limits.
            var cBounds = curve.GetBounds();

            var p1 = curve.EvaluatePosition(cBounds.UMin);
            var p2 = curve.EvaluatePosition(cBounds.UMax);

            // Six values in the order x, y, z of the start point followed by x, y, z of the end
            // point.
            double[] cBoundsD = p1.ToArray().Concat(p2.ToArray()).ToArray();

            // The out arguments start as empty double arrays because the call fills them by
            // reference.
            object points = new double[0];
            object NormalsAtPoints = new double[0];
            object UVParams = new double[0];

            // Search for intersections
            surface.IntersectCurve2(curve.curve, cBoundsD,
                ref points, ref NormalsAtPoints, ref UVParams);

            // The points array is read as flat triples, so each group of three values is one
            // intersection point, for example nine values give three points.
            double[] doublePoints = points as double[];

            var intersectPoints = new List<Point>();

            // A length that is not a multiple of three would index past the end of the array.
            for (int i = 0; i < doublePoints.Length; i += 3)
            {
                intersectPoints.Add(new Point(doublePoints[i], doublePoints[i + 1], doublePoints[i + 2]));
            }

            return intersectPoints;
        }

        #endregion
    }
}
