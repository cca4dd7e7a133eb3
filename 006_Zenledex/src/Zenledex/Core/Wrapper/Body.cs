/*
 * Wraps a SolidWorks Body2 so callers can query its geometry, look up its edges, faces and
 * vertices, and run selection, transform and boolean operations using the project's own Edge,
 * Face, Vertex, Point, Vector and Matrix types. The enumeration methods read the body's COM
 * arrays, drop entries of the wrong type and convert each remaining entry through that entity's
 * converter. Every face lookup builds on GetFaces. The lookups compare normals by dot product and
 * plane offsets against small tolerances, and differ in whether a reversed normal is accepted,
 * whether a near miss is returned, or whether faces are matched by sampled (u, v) evaluations.
 * Bounds come from six GetExtremePoint probes, with the SolidWorks body box as the last resort.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Core.Wrapper.Interfaces;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Edge = Zenledex.Core.Wrapper.Entities.Edge;
using Face = Zenledex.Core.Wrapper.Entities.Face;
using Vertex = Zenledex.Core.Wrapper.Entities.Vertex;

namespace Zenledex.Core.Wrapper
{
    /// <summary>
    /// Holds one Body2 in SwBody. Instances come from the shared converter, from the IWrapper.Data
    /// setter or from Copy.
    /// </summary>
    public sealed class Body : IWrapper, IHasConverter<Body>, ISelectable
    {
        public Body2 SwBody { get; private set; }

        object IWrapper.Data
        {
            get => SwBody;
            // The cast means assigning anything other than a Body2 or null throws
            // InvalidCastException.
            set => SwBody = (Body2) value;
        }

        IConverter<Body> IHasConverter<Body>.GetConverter()
        {
            return Converter;
        }

        /// <summary>
        /// Shared Body2-to-Body converter, also used by both boolean-operation methods to wrap each
        /// result body.
        /// </summary>
        internal static IConverter<Body> Converter { get; } = new WrapperConverter<Body2, Body>();

        /// <summary>
        /// Yields 0 when no body is wrapped; otherwise it reads element 3 of the mass-properties
        /// array, which SolidWorks fills with the volume.
        /// </summary>
        public double Volume => SwBody == null ? 0 : SwBody.GetMassProperties(1.0)[3];

        /// <summary>
        /// Unlike Volume, this reads SwBody directly, so it needs a wrapped body.
        /// </summary>
        public string Name => SwBody.Name;

        public List<XmlAttribute> GetAssociatedAttributes()
        {
            var attributes = new List<XmlAttribute>();
            var index = 0;
            // Attributes are fetched by increasing index until the first null, so a body with none
            // yields an empty list.
            var xmlAttribute = SwBody.FindAttribute(XmlAttribute.XmlAttributeDefinition, index);
            while (xmlAttribute != null)
            {
                attributes.Add(new XmlAttribute(xmlAttribute));
                index++;
                xmlAttribute = SwBody.FindAttribute(XmlAttribute.XmlAttributeDefinition, index);
            }
            return attributes;
        }

        /// <summary>
        /// returns the bodyType of a given body.
        /// </summary>
        /// <returns></returns>
        public swBodyType_e GetBodyType()
        {
            // Body2 declares its own GetType returning an integer code, which is cast to the
            // swconst body-type enum.
            return (swBodyType_e) SwBody.GetType();
        }

        public IEnumerable<Edge> GetEdges()
        {
            // A null array from SolidWorks becomes an empty sequence. The COM array is fetched
            // immediately, but the filter and conversion run lazily, each time the result is
            // enumerated.
            var x = ((object[]) (SwBody.GetEdges() ?? Array.Empty<object>()))
                .Where(obj => obj is SolidWorks.Interop.sldworks.Edge)
                .Select(obj => Edge.Converter.Convert(obj as SolidWorks.Interop.sldworks.Edge));
            return x;
        }

        public IEnumerable<Face> GetFaces()
        {
            // Same pattern as GetEdges: null becomes empty, and only Face2 entries are converted.
            return ((object[]) (SwBody.GetFaces() ?? Array.Empty<object>()))
                .Where(obj => obj is Face2)
                .Select(obj => Face.Converter.Convert(obj as Face2));
        }

        public IEnumerable<Vertex> GetVertices()
        {
            // Same pattern again, keeping only COM Vertex entries.
            return ((object[]) (SwBody.GetVertices() ?? Array.Empty<object>()))
                .Where(obj => obj is SolidWorks.Interop.sldworks.Vertex)
                .Select(obj => Vertex.Converter.Convert(obj as SolidWorks.Interop.sldworks.Vertex));
        }

        /// <summary>
        /// Returns the first straight edge whose supporting line contains the query line's point
        /// and runs parallel to it in either sense, or null if none does.
        /// </summary>
        public Edge GetEdge(Line line)
        {
            foreach (var temp in (object[]) (SwBody.GetEdges() ?? Array.Empty<object>()))
            {
                // Unlike GetEdges, entries are converted without a type filter.
                var edge = SwConverter.Convert<Edge>(temp);
                if (edge.GetCurve().IsLine)
                {
                    var (point0, point1) = edge.GetPoints();
                    var currLine = new Line(point0, point1);

                    var distMatches = currLine.DistanceToLine(line.Point) < 1e-6;
                    // Either orientation is accepted: directions (1,0,0) and (-1,0,0) give |dot| =
                    // 1, so 1 - 1 = 0 passes.
                    var dirMatches = 1.0 - Math.Abs(currLine.Direction.Dot(line.Direction)) < 1e-6;
                    if (distMatches && dirMatches)
                        return edge;
                }
            }
            return null;
        }

        /// <summary>
        /// Delegates to the strict overload, so a face whose normal points opposite to the plane
        /// normal is not found.
        /// </summary>
        public Face GetFace(Plane plane)
        {
            return GetFace(plane.Point, plane.Normal);
        }

        public Face GetFace(Point facePoint, Vector faceNormal, bool globalCoords)
        {
            // With globalCoords the face plane is taken in global coordinates via GetPlane(true).
            // The normal must point the same way: an opposite normal gives dot -1, so 1 - dot = 2
            // and the face is skipped.
            if (globalCoords)
            {
                var normal = faceNormal.Normalize();

                foreach (var face in GetFaces())
                {
                    if (!face.GetSurface().IsPlane)
                        continue;
                    var plane = face.GetPlane(true);
                    var dot = plane.Normal.Dot(normal);
                    if (Math.Abs(1.0 - dot) > 1e-6)
                        continue;

                    // The offset of facePoint from the face plane, measured along the normal, must
                    // be below 1e-6, meaning the point lies in that plane.
                    if (Math.Abs(plane.Point.Subtract(facePoint).Dot(normal)) < 1e-6)
                        return face;
                }
                return null;
            }
            return GetFace(facePoint, faceNormal);
        }

        /// <summary>
        /// Accepts a planar face whose normal is parallel to faceNormal in either sense and whose
        /// plane contains facePoint.
        /// </summary>
        public Face GetFaceAllowInverseNormal(Point facePoint, Vector faceNormal)
        {
            foreach (var face in GetFaces())
            {
                var surface = face.GetSurface();
                if (!surface.IsPlane) 
                    continue;

                var foundNormal = face.Normal;
                // faceNormal is not normalized here, so the 0.999999 threshold assumes a unit
                // vector. For example, a parallel normal of length 0.5 gives |dot| 0.5 and is
                // skipped.
                if (Math.Abs(foundNormal.Dot(faceNormal)) < 0.999999)
                    continue;

                var plane = surface.GetPlane();
                // Coplanarity is measured along the face's own normal.
                if (Math.Abs(plane.Point.Subtract(facePoint).Dot(foundNormal)) < 1e-6)
                    return face;
            }
            return null;
        }

        /// <summary>
        /// Looks for a planar face with a roughly matching normal. It returns at once if the face's
        /// plane contains the point; otherwise it falls back to the most parallel candidate,
        /// ignoring distance.
        /// </summary>
        public Face FindNearestSimlilarFace(Point point, Vector faceNormal)
        {
            Face bestMatch = null;
            var normal = faceNormal.Normalize();

            var diffParams = new List<(double diff, Face face)>();

            foreach (var face in GetFaces())
            {
                if (!face.GetSurface().IsPlane)
                    continue;
                var plane = face.GetPlane(true);
                var dot = plane.Normal.Dot(normal);
                // The loose tolerance admits normals with dot from 0.9 up to 1.1.
                if (Math.Abs(1.0 - dot) > 0.1)
                    continue;

                if (Math.Abs(plane.Point.Subtract(point).Dot(normal)) < 1e-6)
                    return face;

                diffParams.Add((Math.Abs(dot), face));
            }

            if (diffParams.Count > 0)
                bestMatch = diffParams.OrderByDescending(P => P.diff).FirstOrDefault().face;

            return bestMatch;
        }

        public (Point min, Point max) GetBoundingBox()
        {
            try
            {
                // If any probe finds no point, .Value throws InvalidOperationException, which the
                // catch below turns into a call to GetBounds.
                var min = new Point
                {
                    X = GetExtremePoint(Vector.UnitX.Scale(-1)).Value.X,
                    Y = GetExtremePoint(Vector.UnitY.Scale(-1)).Value.Y,
                    Z = GetExtremePoint(Vector.UnitZ.Scale(-1)).Value.Z
                };

                var max = new Point
                {
                    X = GetExtremePoint(Vector.UnitX).Value.X,
                    Y = GetExtremePoint(Vector.UnitY).Value.Y,
                    Z = GetExtremePoint(Vector.UnitZ).Value.Z
                };

                return (min, max);
            }
            catch (Exception)
            {
                // GetBounds repeats the same six probes and only then falls back to the SolidWorks
                // body box.
                return GetBounds();
            }
        }

        /// <summary>
        /// Strict-orientation lookup: the input normal is normalized, and a face's normal must have
        /// dot at least 0.999999 with it.
        /// </summary>
        public Face GetFace(Point facePoint, Vector faceNormal)
        {
            var normal = faceNormal.Normalize();
            foreach (var face in GetFaces())
            {
                var surface = face.GetSurface();
                if (!surface.IsPlane) continue;
                var foundNormal = face.Normal;
                if (foundNormal.Dot(normal) < 0.999999) continue;
                var plane = surface.GetPlane();
                if (Math.Abs(plane.Point.Subtract(facePoint).Dot(foundNormal)) < 1e-6)
                    return face;
            }
            return null;
        }

        /// <summary>
        /// Returns the first face with the same surface type and roughly equal parameter bounds,
        /// where every stored (u, v) sample evaluates to the stored point and normal. An empty
        /// Params list leaves only type and bounds as criteria.
        /// </summary>
        public Face GetFace(FaceParams faceParams)
        {
            return GetFaces()
                .Where(f => f.GetSurface().GetSurfaceType() == faceParams.SurfaceType)
                .Where(f => f.GetBounds().EqualsRoughly(faceParams.FaceBounds))
                .Where(f =>
                {
                    foreach (var (u, v, pointOnFace, normalOnFace) in faceParams.Params)
                    {
                        var result = f.Evaluate(u, v);
                        if (!pointOnFace.EqualsRoughly(result.Item1) || !normalOnFace.EqualsRoughly(result.Item2))
                            return false;
                    }
                    return true;
                })
                .FirstOrDefault();
        }

        /// <summary>
        /// Finds this body's face that matches the specimen face. Candidates must share its surface
        /// type and rough bounds; both faces are then evaluated on a (gridResolution+1) by
        /// (gridResolution+1) parameter grid. The default of 2 samples 9 points.
        /// </summary>
        public Face GetFace(Face face, int gridResolution = 2)
        {
            var definingSurfaceType = face.GetSurface().GetSurfaceType();
            var bounds = face.GetBounds();

            bool HasMatchingBounds(Face otherFace)
                => otherFace.GetSurface().GetSurfaceType() == definingSurfaceType
                    && bounds.EqualsRoughly(otherFace.GetBounds());

            bool MatchesSpecimen(Face otherFace)
            {
                var uDelta = bounds.UInterval(gridResolution);
                var vDelta = bounds.VInterval(gridResolution);
                for (var u = 0; u <= gridResolution; u++)
                for (var v = 0; v <= gridResolution; v++)
                {
                    // For example, with gridResolution 2 the indices 0, 1 and 2 give uMin,
                    // uMin+uDelta and uMin+2*uDelta. Both faces are evaluated at the same
                    // parameter values, so a match also needs matching parameterization, not just
                    // the same shape.
                    var uVal = bounds.uMin + u * uDelta;
                    var vVal = bounds.vMin + v * vDelta;
                    var (pointOnFace, normalOnFace) = face.Evaluate(uVal, vVal);
                    var (otherPoint, otherNormal) = otherFace.Evaluate(uVal, vVal);
                    if (!pointOnFace.EqualsRoughly(otherPoint))
                        return false;
                    if (!normalOnFace.EqualsRoughly(otherNormal))
                        return false;
                }
                return true;
            }

            foreach (var otherFace in GetFaces().Where(HasMatchingBounds))
            {
                if (MatchesSpecimen(otherFace))
                    return otherFace;
            }

            return null;
        }

        /// <summary>
        /// Return min/max bounds (might contain surface shenanigans)
        /// </summary>
        /// <returns></returns>
        public (Point min, Point max) GetBounds()
        {
            try
            {
                var min = new Point
                {
                    X = GetExtremePoint(Vector.UnitX.Scale(-1)).Value.X,
                    Y = GetExtremePoint(Vector.UnitY.Scale(-1)).Value.Y,
                    Z = GetExtremePoint(Vector.UnitZ.Scale(-1)).Value.Z
                };

                var max = new Point
                {
                    X = GetExtremePoint(Vector.UnitX).Value.X,
                    Y = GetExtremePoint(Vector.UnitY).Value.Y,
                    Z = GetExtremePoint(Vector.UnitZ).Value.Z
                };

                return (min, max);
            }
            catch (Exception)
            {
                // NOTE: As it seems GetExtremePoint is not working reliably, a fallback is implemented instead.
                double[] bodyBox = SwBody.GetBodyBox();
                // The body box array holds the minimum corner in elements 0 to 2 and the maximum
                // corner in elements 3 to 5.
                var minCorner = new Point(bodyBox[0], bodyBox[1], bodyBox[2]);
                var maxCorner = new Point(bodyBox[3], bodyBox[4], bodyBox[5]);
                return (minCorner, maxCorner);
            }
        }

        public bool Select(bool append, SelectData selectData)
        {
            // Returns the success flag from Select2; append decides whether existing selections
            // are kept.
            return SwBody.Select2(append, selectData.selectData);
        }

        public void SelectStrict(bool append, SelectData selectData)
        {
            // Same as Select, but a failed selection becomes a LoggedException.
            if (!Select(append, selectData))
                throw new LoggedException("Could not select body");
        }

        public void ApplyTransform(Matrix transform)
        {
            // The matrix is converted to a MathTransform first, and a false result from SolidWorks
            // is raised as SolidworksException.
            if (!SwBody.ApplyTransform(MathInterop.ToMathTransform(transform)))
                throw new SolidworksException("Could not apply transform to body.");
        }

        /// <summary>
        /// Copy a body
        /// </summary>
        /// <returns></returns>
        public Body Copy()
        {
            Body2 otherBody = SwBody.Copy();
            // Builds the wrapper directly around the copied Body2 rather than going through the
            // converter.
            return new Body { SwBody = otherBody };
        }

        /// <summary>
        /// Perform bool operation without checking error text parameter.
        /// </summary>
        /// <param name="tool"></param>
        /// <param name="type"></param>
        /// <param name="copyThis"></param>
        /// <param name="copyTool"></param>
        /// <returns></returns>
        public Body[] PerformOperationUnsafe(Body tool, swBodyOperationType_e type, bool copyThis = true, bool copyTool = true)
        {
            var body = copyThis ? Copy() : this;
            var toolBody = copyTool ? tool.Copy() : tool;
            // The error code is discarded. With copyThis or copyTool false, the original bodies
            // are handed to Operations2. A null result yields an empty array.
            object[] bodies = body.SwBody.Operations2((int) type, toolBody.SwBody, out int _);
            return bodies?.Select(o => Converter.Convert(o)).ToArray() ?? Array.Empty<Body>();
        }

        /// <summary>
        /// Perform Boolean operations on 2 bodies and returns the resulting bodies as array
        /// </summary>
        /// <param name="toolBody"></param>
        /// <param name="operationType"></param>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException"></exception>
        public Body[] PerformOperation(Body toolBody, swBodyOperationType_e operationType)
        {
            // NOTE: Copy per Default because SolidWorks has a weird tendency to modify the referenced OBJECT rather than returning a NEW one.
            // NOTE (continued): In addition, it deletes bodies that are let's say too small for whatever reason.

            var body = Copy();
            var otherBody = toolBody.Copy();
            // Both bodies are always copied first, so the callers' bodies are what SolidWorks sees
            // only through their copies.
            object[] bodies = body.SwBody.Operations2((int) operationType, otherBody.SwBody, out int errorParam);

            // Any nonzero code throws. The code appears both in the message and in Data under
            // "swBodyOperationError", formatted with the invariant culture.
            if (errorParam != 0)
                throw new InvalidOperationException(GenericErrorHandling.BuildExceptionMessage("Could not perform operation.", ("Error Code", errorParam)))
                {
                    Data =
                    {
                        ["swBodyOperationError"] = errorParam.ToString(CultureInfo.InvariantCulture)
                    }
                };

            // A null result with a zero error code yields an empty array.
            return bodies?.Select(obj => Converter.Convert(obj)).ToArray() ?? Array.Empty<Body>();
        }

        public bool TryGetCoincidenceTransform(Body otherBody, out Matrix? transform)
        {
            transform = null;
            // transform remains null unless GetCoincidenceTransform2 returns true; only then is
            // the MathTransform converted to a Matrix.
            var continuityPreserved = SwBody.GetCoincidenceTransform2(otherBody.SwBody, out MathTransform mathTransform);
            if (continuityPreserved)
                transform = MathInterop.ToMatrix(mathTransform);
            return continuityPreserved;
        }

        /// <summary>
        /// Find the extreme point on the body, in the given direction.
        /// Returns null if extreme point is not found
        /// </summary>
        /// <param name="direction"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public Point? GetExtremePoint(Vector direction)
        {
            // Directions shorter than 1e-6 are rejected. Longer ones are passed to SolidWorks
            // without normalizing.
            if (direction.Length() < 1e-06)
                throw new ArgumentOutOfRangeException(nameof(direction));
            if (SwBody.GetExtremePoint(direction.X, direction.Y, direction.Z, out var retX, out var retY, out var retZ))
            {
                return new Point(retX, retY, retZ);
            }
            // A null here makes the bounds methods' .Value throw, which triggers their fallback.
            return null;
        }
    }
}
