using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Numerics;
using Zenledex.Core.Exceptions;
using Zenledex.Core.Sw.Internal;
using Zenledex.Core.Sw.Resources;

namespace Zenledex.Core.Sw
{
    using Sw = SolidWorks.Interop.sldworks;
    using Swconst = SolidWorks.Interop.swconst;

    public class Modeler
    {
        internal SwInstance SwInstance { get; }

        /// <summary>
        /// Contains a reference to the API's Modeler class.
        /// </summary>
        internal Sw.Modeler ApiModeler { get; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Modeler"/> class.
        /// </summary>
        /// <param name="apiModeler">The API modeler.</param>
        /// <exception cref="System.ArgumentNullException">Throws whenever <paramref name="apiModeler"/> is <see langword="null"/></exception>
        internal Modeler(Sw.Modeler apiModeler, SwInstance swInstance)
        {
            // Both references are required; every creation call goes through the modeler and every
            // wrapper gets the instance.
            if (apiModeler == null)
                throw new ArgumentNullException(nameof(apiModeler));

            this.ApiModeler = apiModeler;
            this.SwInstance = swInstance ?? throw new ArgumentNullException("swInstance");
        }
        
        /// <summary>
        /// Returns a new instance of <see cref="SurfacePlane"/>, which is the underlying XY plane.
        /// </summary>
        /// <exception cref="CadCallException"></exception>
        /// <exception cref="CadInteropException"></exception>
        private SurfacePlane CreateXYSurface(Point root)
        {
            try
            {
                Sw.Surface surface = ApiModeler.CreatePlanarSurface2(root.ToArray(), Vector.UnitZ.ToArray(), Vector.UnitX.ToArray());
                // A null return means the API call failed without an exception; it is reported
                // with the full member name.
                if (surface == null)
                    throw new CadCallException(Functions.GetFullMemberName(ApiModeler, nameof(Sw.Modeler.CreatePlanarSurface2)));
                
                return new SurfacePlane(surface, this.SwInstance);
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                // COM failures from the API surface as ExternalException and are wrapped so
                // callers see one exception type.
                throw new CadInteropException(ex);
            }
        }

        /// <summary>
        /// Creates a new body by extruding a surface along a direction and length.
        /// </summary>
        /// <param name="sheetBody">BRep sheet body.</param>
        /// <param name="direction">The direction.</param>
        /// <param name="length">The length.</param>
        /// <returns>A new solid body.</returns>
        /// <exception cref="CadCallException"></exception>
        /// <exception cref="CadInteropException"></exception>
        private TmpBody CreateExtrudedBody(TmpBody sheetBody, Vector direction, double length)
        {
            try
            {
                SwVector swVector = new SwVector(direction);
                Sw.MathVector apiVector = swVector.GetApiVector(this.SwInstance.ApiMathUtility);
                // The body is extruded by the given length along the direction converted to an API
                // math vector.
                Sw.Body2 extrudedBody = ApiModeler.CreateExtrudedBody(sheetBody.ApiBody, apiVector, length);
                if (extrudedBody == null)
                    throw new CadCallException(Functions.GetFullMemberName(ApiModeler, nameof(Sw.Modeler.CreateExtrudedBody)));
                
                return new TmpBody(extrudedBody, this.SwInstance);
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }
        

        public Curve CreateArc(Zenledex.Core.Numerics.Point center, Vector axis, double radius, Point start, Point end, bool negativeDirection)
        {
            // Start and end must lie on the circle within 1e-6 of the radius, or the API cannot
            // place them on the arc.
            bool CheckRadius(Zenledex.Core.Numerics.Point point) => Math.Abs(point.Subtract(center).Length() - radius) < 1e-6;

            if (radius < 1e-6)
                throw new ArgumentOutOfRangeException(nameof(radius));

            if (!CheckRadius(start))
                throw new ArgumentException(InternalStrings.ArcDistanceStart);

            if (!CheckRadius(end))
                throw new ArgumentException(InternalStrings.ArcDistanceEnd);

            if (axis.Length() < 1e-6)
                throw new ArgumentException(InternalStrings.ArcAxisLength);

            // Reversing the axis makes the arc run the other way around from start to end.
            Vector ax = negativeDirection ? axis.Scale(-1) : axis;

            try
            {
                Sw.Curve curve = ApiModeler.CreateArc(center.ToArray(), ax.ToArray(), radius, start.ToArray(), end.ToArray());
                if (curve == null)
                    throw new CadCallException(Functions.GetFullMemberName(ApiModeler, nameof(Sw.Modeler.CreateArc)));
                
                return new Curve(curve, this.SwInstance);
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public TrimmedCurve CreateTrimmedArc(Zenledex.Core.Numerics.Point center, Vector axis, double radius, Point start, Point end, bool negativeDirection)
        {
            Curve arc = CreateArc(center, axis, radius, start, end, negativeDirection);
            // The arc is trimmed between the same start and end points used to define it.
            return arc.CreateTrimmedCurve(start, end);
        }

        public Curve CreateLine(Point point, Vector direction)
        {
            if (direction.Length() < 1e-6)
                throw new ArgumentException(InternalStrings.LineVectorLength);

            try
            {
                Sw.Curve curve = ApiModeler.CreateLine(point.ToArray(), direction.ToArray());
                if (curve == null)
                    throw new CadCallException(Functions.GetFullMemberName(ApiModeler, nameof(Sw.Modeler.CreateLine)));
                
                return new Curve(curve, this.SwInstance);
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public TrimmedCurve CreateTrimmedLine(Point start, Point end)
        {
            Vector direction = end.Subtract(start);
            // Coincident endpoints give no direction for the underlying line, so they are rejected
            // before the line is built.
            if (direction.Length() < 1e-6)
                throw new ArgumentException(InternalStrings.LinePointsOverlap);
            
            Curve line = CreateLine(start, direction);
            // The line through start in the start-to-end direction is trimmed to the segment
            // between the two points.
            return line.CreateTrimmedCurve(start, end);
        }

        private Sw.Surface CreateSphereSurface(Point center, Vector axis, Vector refDir, double radius)
        {
            try
            {
                Sw.Surface surface = ApiModeler.CreateSphericalSurface2(center.ToArray(), axis.ToArray(), refDir.ToArray(), radius) ?? throw new CadCallException(nameof(Sw.Modeler.CreateSphericalSurface2));
                return surface;
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        private SurfacePlane CreateSurfacePlane(Point root, Vector normal, Vector refDir)
        {
            // The planar surface needs a reference direction lying in the plane, so it must be
            // perpendicular to the normal within 1e-6.
            if (Math.Abs(normal.Dot(refDir)) > 1e-6)
            {
                throw new ArgumentException("The normal vector and the reference direction are not perpendicular.");
            }

            try
            {
                Sw.Surface surface = ApiModeler.CreatePlanarSurface2(root.ToArray(), normal.ToArray(), refDir.ToArray()) ?? throw new CadCallException(nameof(Sw.Modeler.CreatePlanarSurface2));
                return new SurfacePlane(surface, this.SwInstance);
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public TmpBody CreatePlanarSheet(IList<Point> corners)
        {
            if (corners == null) throw new ArgumentNullException(nameof(corners));
            if (corners.Count < 3) throw new ArgumentException("Not enough points", nameof(corners));

            // The plane root is the corners' center; the normal comes from the directions to the
            // first two corners, so those two must not be collinear with the center.
            Point root = CoreMath.GetCenter(corners);
            Vector d1 = corners[0].Subtract(root).Normalize();
            Vector d2 = corners[1].Subtract(root).Normalize();
            Vector normal = d1.Cross(d2);
            // A near-zero cross product means the first two corners line up with the center, for
            // example when they coincide, and no plane normal can be taken.
            if (normal.Length() < 1e-6)
                throw new ArgumentException("Some of the points overlap", nameof(corners));

            Vector refDir = d1;


            Sw.Surface surface = ApiModeler.CreatePlanarSurface2(root.ToArray(), normal.Normalize().ToArray(), refDir.Normalize().ToArray());
            if (surface == null)
                throw new CadCallException(nameof(Sw.Modeler.CreatePlanarSurface2), $"RootPoint = {root.ToString()}, Normal = {normal.Normalize().ToString()}, Ref = {refDir.ToString()}");
            SurfacePlane swSurface = new SurfacePlane(surface, this.SwInstance);
            TrimmedCurve[] edges = new TrimmedCurve[corners.Count];
            for (int i = 0; i != corners.Count; i++)
            {
                // The modulo closes the loop: the last corner connects back to the first, giving
                // one edge per corner.
                int next = (i + 1) % corners.Count;
                edges[i] = CreateTrimmedLine(corners[i], corners[next]);
            }
            TmpBody sheetBody = swSurface.CreateTrimmedSheet(new[] { edges });
            return sheetBody;
        }

        public TmpBody CreateSphereCap(Point sphereCenter, Vector axis, Vector refDir, double sphereRadius, double capHeight)
        {
            if (Math.Abs(axis.Length() - 1) > 1e-6)
                throw new ArgumentException(InternalStrings.AxisNotNormal, nameof(axis));
            
            if (Math.Abs(refDir.Length() - 1) > 1e-6)
                throw new ArgumentException(InternalStrings.AxisNotNormal, nameof(refDir));

            if (Math.Abs(axis.Dot(refDir)) > 1e-6)
                throw new ArgumentException("The axis and the reference direction are not perpendicular.");

            if (sphereRadius < 1e-6)
                throw new ArgumentOutOfRangeException(nameof(sphereRadius));

            // The cap height must be positive and no greater than the sphere radius, with 1e-6 of
            // slack above, so the boundary circle stays on the near half of the sphere and the
            // square root below never gets a negative argument beyond rounding.
            if (capHeight < 1e-6 || capHeight > sphereRadius + 1e-6)
                throw new ArgumentOutOfRangeException(nameof(capHeight));


            // The arc center lies on the axis at distance sphereRadius - capHeight from the sphere
            // center, so the cap spans capHeight along the axis. With sphereRadius 5 and capHeight
            // 2 the center is 3 along the axis.
            Point arcCenter = sphereCenter.Translate(axis, sphereRadius-capHeight);
            // Radius of the cap boundary circle from r² = R² - (R - h)² = 2Rh - h². With R 5 and h
            // 2 this is sqrt(20 - 4) = 4; at h = R it equals R, giving a hemisphere.
            double arcRadius = Math.Sqrt(2 * sphereRadius * capHeight - Math.Pow(capHeight, 2));
            Point capRoot = arcCenter.Translate(refDir, arcRadius);

            //Cap boundary arc
            TrimmedCurve arc = CreateTrimmedArc(arcCenter, axis, arcRadius, capRoot, capRoot, false);

            //Cap base surface
            TmpBody capBase = CreateSurfacePlane(arcCenter, axis, refDir).CreateTrimmedSheet(new[] { new[] { arc } });

            //Sphere surface
            Sw.Surface sphereSurface = CreateSphereSurface(sphereCenter, axis, refDir, sphereRadius);
            // A second arc is built here instead of reusing the one trimmed for the base sheet, so
            // each trimmed sheet gets its own curve instance.
            TrimmedCurve[] sphereSheetCurve = new[] { CreateTrimmedArc(arcCenter, axis, arcRadius, capRoot, capRoot, false) };

            try
            {
                // The spherical sheet is trimmed by the boundary circle; the true flag and 1e-05
                // tolerance are passed as the API expects for keeping the bounded region.
                Sw.Body2 capSheetBody = sphereSurface.CreateTrimmedSheet5(new[] { sphereSheetCurve[0].ApiCurve }, true, 1e-05);
                if (capSheetBody == null)
                    throw new CadCallException(nameof(Sw.Surface.CreateTrimmedSheet5));

                int status = 0;
                // The flat base and the spherical cap are sewn into one body; anything other than
                // exactly one resulting body counts as failure, and the status code is turned into
                // its sewing error name for the message.
                object obj = ApiModeler.CreateBodiesFromSheets2(new[] { capBase.ApiBody, capSheetBody }, 0, 1e-05, ref status);
                if (obj == null || !(obj is Array) || ((Array)obj).Length != 1)
                {
                    string message = ((Swconst.swSheetSewingError_e)status).ToString();
                    throw new CadCallException(nameof(Sw.Modeler.CreateBodiesFromSheets2), message);
                }

                Array arr = (Array)obj;
                return new TmpBody((Sw.Body2)arr.GetValue(0), this.SwInstance);
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }


        /// <summary>
        /// Creates a new cone solid.
        /// </summary>
        /// <param name="baseCenter">The base center.</param>
        /// <param name="axis">The axis.</param>
        /// <param name="baseRadius">The base radius.</param>
        /// <param name="topRadius">The top radius.</param>
        /// <param name="height">The height.</param>
        /// <returns>A new instance of the <see cref="TmpBody"/> class.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown whenever <paramref name="baseRadius"/>, <paramref name="topRadius"/> or <paramref name="height"/> are less than or equal to 0.</exception>
        /// <exception cref="ArgumentException">Throws whenever <paramref name="axis"/> is not a unit vector.</exception>
        public TmpBody CreateCone(Point baseCenter, Vector axis, double baseRadius, double topRadius, double height)
        {
            // Each radius and the height must be at least 1e-6; the axis must be a unit vector
            // within 1e-6.
            if (Math.Abs(axis.Length() - 1) > 1e-6)
                throw new ArgumentException(InternalStrings.AxisNotNormal, nameof(axis));

            if (baseRadius < 1e-6)
                throw new ArgumentOutOfRangeException(nameof(baseRadius));

            if (topRadius < 1e-6)
                throw new ArgumentOutOfRangeException(nameof(topRadius));

            if (height < 1e-6)
                throw new ArgumentOutOfRangeException(nameof(height));

            // The API takes one flat array: base center, axis, base radius, top radius, height, in
            // that order.
            double[] parameters = { baseCenter.X, baseCenter.Y, baseCenter.Z, axis.X, axis.Y, axis.Z, baseRadius, topRadius, height };

            try
            {
                Sw.Body2 coneBody = ApiModeler.CreateBodyFromCone(parameters);
                if (coneBody == null)
                    throw new CadCallException(Functions.GetFullMemberName(ApiModeler, nameof(Sw.Modeler.CreateBodyFromCone)));
                
                return new TmpBody(coneBody, this.SwInstance);
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }


        /// <summary>
        /// Creates a new torus solid.
        /// </summary>
        /// <param name="center">The axis' center.</param>
        /// <param name="axis">The axis of the torus.</param>
        /// <param name="refDir">Reference array.</param>
        /// <param name="mainRadius">The main radius.</param>
        /// <param name="extrudeRadius">The extruded cross-sectional radius.</param>
        /// <returns>A new instance of the <see cref="TmpBody"/> class.</returns>
        /// <exception cref="ArgumentException">Throws when either <paramref name="axis"/> is not a unit vector,
        /// <paramref name="refDir"/> is not a unit vector, or when the axis and the reference direction
        /// are not perpendicular.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Throws whenever <paramref name="mainRadius"/> is not positive,
        /// or when <paramref name="extrudeRadius"/> is not positive or not lower than <paramref name="mainRadius"/>.</exception>
        public TmpBody CreateTorus(Point center, Vector axis, Vector refDir, double mainRadius, double extrudeRadius)
        {
            if (Math.Abs(axis.Length() - 1) > 1e-6)
                throw new ArgumentException(InternalStrings.AxisNotNormal, nameof(axis));

            if (Math.Abs(refDir.Length() - 1) > 1e-6)
                throw new ArgumentException(InternalStrings.AxisNotNormal, nameof(refDir));

            if (Math.Abs(axis.Dot(refDir)) > 1e-6)
                throw new ArgumentException("The axis and the reference direction are not perpendicular.");

            if (mainRadius < 1e-6)
                throw new ArgumentOutOfRangeException(nameof(mainRadius));

            // The tube radius must stay below the main radius by at least 1e-6; otherwise the tube
            // crosses the axis and the surface self-intersects.
            if (extrudeRadius < 1e-6 || extrudeRadius > (mainRadius - 1e-6)) //This causes a singularity and the resulting surface is a lemon.
                throw new ArgumentOutOfRangeException(nameof(extrudeRadius));
            
            try
            {
                Sw.Surface surface = ApiModeler.CreateToroidalSurface(center.ToArray(), axis.ToArray(), refDir.ToArray(), mainRadius, extrudeRadius) ?? throw new CadCallException(nameof(Sw.Modeler.CreateToroidalSurface));
                
                // A one-element array holding a null curve is passed so the sheet covers the whole
                // closed toroidal surface with no trimming boundary.
                Sw.Body2 solidBody = surface.CreateTrimmedSheet5(new Sw.Curve[1], true, 1e-5) ?? throw new CadCallException(nameof(Sw.Surface.CreateTrimmedSheet5));
                
                int status = 0;
                // The closed sheet is sewn into a solid; success means exactly one body comes
                // back, otherwise the sewing status names the error.
                object obj = ApiModeler.CreateBodiesFromSheets2(new [] { solidBody }, 0, 1e-5, ref status);
                if (obj == null || !(obj is Array) || ((Array)obj).Length != 1)
                {
                    string message = ((Swconst.swSheetSewingError_e)status).ToString();
                    throw new CadCallException(nameof(Sw.Modeler.CreateBodiesFromSheets2), message);
                }

                Array arr = (Array)obj;
                return new TmpBody((Sw.Body2)arr.GetValue(0), this.SwInstance);
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }


        /// <summary>
        /// Creates a new sphere solid.
        /// </summary>
        /// <param name="center">The sphere's center.</param>
        /// <param name="axis">The axis of the sphere.</param>
        /// <param name="refDir">Reference array.</param>
        /// <param name="radius">The radius.</param>
        /// <returns>A new instance of the <see cref="TmpBody"/> class.</returns>
        /// <exception cref="ArgumentException">Throws when either <paramref name="axis"/> is not a unit vector,
        /// <paramref name="refDir"/> is not a unit vector, or when the axis and the reference direction
        /// are not perpendicular.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Throws whenever <paramref name="radius"/> is not positive.</exception>
        public TmpBody CreateSphere(Point center, Vector axis, Vector refDir, double radius)
        {
            if (Math.Abs(axis.Length() - 1) > 1e-6)
                throw new ArgumentException(InternalStrings.AxisNotNormal, nameof(axis));

            if (Math.Abs(refDir.Length() - 1) > 1e-6)
                throw new ArgumentException(InternalStrings.AxisNotNormal, nameof(refDir));

            if (Math.Abs(axis.Dot(refDir)) > 1e-6)
                throw new ArgumentException("The axis and the reference direction are not perpendicular.");

            if (radius < 1e-6)
                throw new ArgumentOutOfRangeException(nameof(radius));

            Sw.Surface surface = CreateSphereSurface(center, axis, refDir, radius);

            try
            {
                // As with the torus, a single null curve leaves the full closed spherical surface
                // untrimmed before it is sewn into a solid.
                Sw.Body2 solidBody = surface.CreateTrimmedSheet5(new Sw.Curve[1], true, 1e-5) ?? throw new CadCallException(nameof(Sw.Surface.CreateTrimmedSheet5));
                int status = 0;
                object obj = ApiModeler.CreateBodiesFromSheets2(new [] { solidBody }, 0, 1e-5, ref status);
                if (obj == null || !(obj is Array) || ((Array)obj).Length != 1)
                {
                    string message = ((Swconst.swSheetSewingError_e)status).ToString();
                    throw new CadCallException(nameof(Sw.Modeler.CreateBodiesFromSheets2), message);
                }

                Array arr = (Array)obj;

                return new TmpBody((Sw.Body2)arr.GetValue(0), this.SwInstance);
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        /// <summary>
        /// Creates a new cylinder solid.
        /// </summary>
        /// <param name="center">The base center.</param>
        /// <param name="axis">The axis of the cylinder.</param>
        /// <param name="radius">The cylinder's radius.</param>
        /// <param name="length">The cylinder's length.</param>
        /// <returns>A new instance of the <see cref="TmpBody"/> class.</returns>
        /// <exception cref="ArgumentException">Thrown whenever <paramref name="axis"/> is not a unit vector.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Throws whenever <paramref name="radius"/> or <paramref name="length"/> is not positive.</exception>
        public TmpBody CreateCylinder(Point center, Vector axis, double radius, double length)
        {
            if (Math.Abs(axis.Length() - 1) > 1e-6)
                throw new ArgumentException(InternalStrings.AxisNotNormal);

            if (radius < 1e-6)
                throw new ArgumentOutOfRangeException(nameof(radius));

            if (length < 1e-6)
                throw new ArgumentOutOfRangeException(nameof(length));

            // The API takes one flat array: center, axis, radius, length, in that order.
            double[] parameters = { center.X, center.Y, center.Z, axis.X, axis.Y, axis.Z, radius, length};
            try
            {
                Sw.Body2 cylinderBody = ApiModeler.CreateBodyFromCyl(parameters);
                if (cylinderBody == null)
                    throw new CadCallException(Functions.GetFullMemberName(ApiModeler, nameof(Sw.Modeler.CreateBodyFromCyl)));
                
                return new TmpBody(cylinderBody, this.SwInstance);
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        /// <summary>
        /// Creates a new box solid.
        /// </summary>
        /// <param name="corner1">One of the corners.</param>
        /// <param name="corner2">The diagonal corner.</param>
        /// <returns>A new instance of the <see cref="TmpBody"/> class.</returns>
        /// <exception cref="ArgumentException">Thrown whenever <paramref name="corner1"/> and <paramref name="corner2"/> do not make a valid diagonal.</exception>
        public TmpBody CreateBox(Zenledex.Core.Numerics.Point corner1, Zenledex.Core.Numerics.Point corner2)
        {
            Vector diagonal = corner2.Subtract(corner1);
            // Every diagonal component must be nonzero so the base rectangle and its extrusion
            // have area and volume.
            if (Math.Abs(diagonal.X) < 1e-6 || Math.Abs(diagonal.Y) < 1e-6 || Math.Abs(diagonal.Z) < 1e-6)
            {
                throw new ArgumentException(InternalStrings.InvalidBoxCorners);
            }

            // The rectangle is traced p1 → p2 (along X) → p3 (across at corner1's height) → p4
            // (along Y), so the four edges form one closed loop in the bottom face.
            Point p1 = corner1, p2 = corner1.Translate(Vector.UnitX, diagonal.X),
                p3 = corner2.Translate(Vector.UnitZ, -diagonal.Z), p4 = corner1.Translate(Vector.UnitY, diagonal.Y);
            Point[] points = {p1, p2, p3, p4};
            TrimmedCurve[] lines = new TrimmedCurve[4];
            for (int i = 0; i != 4; i++)
            {
                int next = (i + 1) % 4;
                lines[i] = CreateTrimmedLine(points[i], points[next]);
            }
            // The XY surface is placed at corner1's Z so the rectangle drawn at that height lies
            // on it.
            TmpBody sheetBody = CreateXYSurface(new Point(0,0,corner1.Z)).CreateTrimmedSheet(new[] {lines});
            // Extrusion length is the signed Z difference; a negative value extrudes along -Z
            // toward corner2.
            return CreateExtrudedBody(sheetBody, Vector.UnitZ, diagonal.Z);
        }

        /// <summary>
        /// Creates a new sheet body from a set of curves.
        /// </summary>
        /// <param name="curves">A collection of <see cref="TrimmedCurve"/>.</param>
        /// <param name="length">The length the sheet will extrude.</param>
        /// <returns>A new solid body.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="curves"/> is a null reference.</exception>
        /// <exception cref="ArgumentException">Thrown if <paramref name="curves"/> contains a null reference.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if <paramref name="length"/> is lower than the accuracy.</exception>
        public TmpBody CreateExtrudedBody(IList<IList<TrimmedCurve>> curves, double length)
        {
            if (curves == null)
                throw new ArgumentNullException(nameof(curves));
            // Null inner lists are let through; only null curves inside a list are rejected.
            if (curves.Any(l => l?.Any(c => c == null) ?? false))
                throw new ArgumentException(InternalStrings.CollectionContainsNull, nameof(curves));
            if (length < 1e-6)
                throw new ArgumentOutOfRangeException(nameof(length));

            //First, get the corresponding SheetBody.
            TmpBody sheetBody = CreateXYSurface(Point.Zero).CreateTrimmedSheet(curves);

            //Now, the sheet is extruded through the lenght.
            return CreateExtrudedBody(sheetBody, Vector.UnitZ, length);
        }

        public TmpBody CreateExtrudedBody(Plane plane, IList<IList<TrimmedCurve>> curves, double length)
        {
            if (curves == null)
                throw new ArgumentNullException(nameof(curves));

            if (length < 1e-6)
                throw new ArgumentOutOfRangeException(nameof(length));

            //Get an arbitrary reference direction.
            Vector refDir = plane.Normal.Cross(Vector.UnitX);
            // Falls back to UnitY when the normal is parallel to X, since UnitY is then
            // perpendicular to it.
            refDir = refDir.Length() > 1e-6 ? refDir.Normalize() : Vector.UnitY;

            //First, get the corresponding SheetBody.
            Sw.Surface swSurface = ApiModeler.CreatePlanarSurface2(plane.Point.ToArray(), plane.Normal.ToArray(), refDir.ToArray());
            if (swSurface == null)
            {
                throw new CadCallException(nameof(Sw.Modeler.CreatePlanarSurface2), $"RootPoint = {plane.Point.ToString()}, Normal = {plane.Normal.ToString()}, Ref = {refDir.ToString()}");
            }
            SurfacePlane surface = new SurfacePlane(swSurface, this.SwInstance);

            TmpBody sheetBody = surface.CreateTrimmedSheet(curves);

            //Now, the sheet is extruded through the lenght.
            return CreateExtrudedBody(sheetBody, plane.Normal, length);
        }        
    }
}
