/*
 * Wraps a SolidWorks interop edge so callers get wrapper types for its curve, vertices, co-edges,
 * adjacent faces and tangent edges, and computes derived geometry from it: end points in assembly
 * space, parameter values, tangents, length, intersections, approximate equality and an arc
 * normal. The raw edge sits in one field, set either through IWrapper.Data or by XML reading, and
 * the members call into it directly or through each other. XML serialization stores the edge as a
 * hex-encoded persistent reference and reading resolves that back to a live edge. EdgeBounds
 * carries the parameter range used for sampling and comparison.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Wrapper.Entities
{
    public sealed class Edge : EntityBase, IWrapper, IHasConverter<Edge>, IXmlSerializable
    {
        internal static IConverter<Edge> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.Edge, Edge>();

        internal SolidWorks.Interop.sldworks.Edge edge;

        object IWrapper.Data
        {
            get => edge;
            // Prefers the safe entity returned for the incoming value and falls back to the value
            // itself when that is null; the value must cast to both Entity and Edge or the cast
            // throws.
            set => edge = (SolidWorks.Interop.sldworks.Edge)((SolidWorks.Interop.sldworks.Entity) value).GetSafeEntity() ?? (SolidWorks.Interop.sldworks.Edge)value;
        }

        public SolidWorks.Interop.sldworks.Edge GetInstance() => edge;

        IConverter<Edge> IHasConverter<Edge>.GetConverter() => Converter;

        public override SolidWorks.Interop.sldworks.Entity GetEntity() => edge;

        public override void MakeSafeEntity()
        {
            // Replaces the held edge only when EntityBase.IsSafe reports it unsafe, so repeated
            // calls leave an already safe edge untouched.
            if (!this.IsSafe) edge = (SolidWorks.Interop.sldworks.Edge) ((SolidWorks.Interop.sldworks.Entity) this.edge).GetSafeEntity();
        }

        public Curve GetCurve() => Curve.Converter.Convert((SolidWorks.Interop.sldworks.Curve)edge.GetCurve());

        public Vertex GetStartVertex() => Vertex.Converter.Convert(edge.GetStartVertex());

        public Vertex GetEndVertex() => Vertex.Converter.Convert(edge.GetEndVertex());

        /// <summary>
        /// A null or non-array result from the interop gives an empty sequence; conversion runs
        /// lazily, so each enumeration converts the raw co-edges again.
        /// </summary>
        public IEnumerable<CoEdge> GetCoEdges() =>
            (edge.GetCoEdges() as object[])
            ?.Select(rawCoEdge => SwConverter.Convert<CoEdge>(rawCoEdge))
            ?? Array.Empty<CoEdge>();

        /// <summary>
        /// Only the start vertex is checked, so an edge with a start vertex is assumed to have an
        /// end vertex too; unlike GetPoints, no component transform is applied.
        /// </summary>
        public bool TryGetLocalPoints(out Point start, out Point end)
        {
            Vertex startVertex = this.GetStartVertex();
            if (startVertex == null)
            {
                start = default;
                end = default;
                return false;
            }
            
            start = startVertex.GetPoint();
            end = this.GetEndVertex().GetPoint();

            return true;
        }

        public (Point start, Point end) GetPoints()
        {
            // A closed edge such as a full circle has no vertices, so its end points are taken by
            // evaluating the curve at its parameter limits instead.
            if (this.IsFullCircle() || this.GetStartVertex() == null)
            {
                this.GetCurve();
                // For a full circle UMin and UMax map to the same position, so start and end come
                // out equal.
                CurveParamData curveParams = this.GetCurveParams();

                Point start = this.Evaluate(curveParams.UMin);
                Point end = this.Evaluate(curveParams.UMax);

                // Points are moved into assembly space only when the edge belongs to a component;
                // otherwise they stay as evaluated.
                Component? component = this.GetComponentOfEntity();
                if (component != null)
                {
                    start = start.Transform(component.Transform);
                    end = end.Transform(component.Transform);
                }

                return (start, end);
            }
            else
            {
                Vertex startVertex = this.GetStartVertex();
                Vertex endVertex = this.GetEndVertex();

                Point start = startVertex.GetPoint();
                Point end = endVertex.GetPoint();

                Component? component = this.GetComponentOfEntity();
                if (component != null)
                {
                    start = start.Transform(component.Transform);
                    end = end.Transform(component.Transform);
                }

                return (start, end);
            }
        }

        public bool IsInFaceDirection(Face face) => edge.EdgeInFaceSense(face.SwFace);

        public CurveParamData GetCurveParams() => CurveParamData.Converter.Convert(edge.GetCurveParams3());

        public Point Evaluate(double parameter)
        {
            // With the position evaluation type the first three entries of the returned array are
            // x, y and z.
            double[] evalData = edge.Evaluate2(parameter, (int) EdgeEvalType.Position);
            return new Point(evalData[0], evalData[1], evalData[2]);
        }

        /// <summary>
        /// When an edge is reversed, the Edge.ReverseEvaluate function doesnt return these parameters correclty,
        /// so I used the Curve.ReverseEvaluate instead of Edge.ReverseEvaluate
        /// </summary>
        public double ReverseEvaluate(Point position)
        {
            Curve curve = GetCurve();
            
            var result = curve.ReverseEvaluate(position);
            // Mirrors the curve parameter into the edge's direction within the curve's bounds.
            // For example, with UMin 2 and UMax 10 a curve result of 3 becomes 9.
            if (edge.IsParamReversed()) result = curve.GetBounds().UMin + curve.GetBounds().UMax - result;
            
            return result;
        }

		public Vector GetTangent(double uParameter)
		{
			// After the position triple, entries 3 to 5 hold the first derivative; a shorter array
			// yields the zero vector.
			double[] evalData = edge.Evaluate2(uParameter, (int)EdgeEvalType.Derivative);
            
            return evalData.Length < 6 
                ? Vector.Zero 
                : new Vector(evalData[3], evalData[4], evalData[5]);
		}

        public (Face, Face) GetTwoAdjacentFaces()
        {
            // Reads the first two entries, so the call expects two faces back.
            object[] adjacentFaces = edge.GetTwoAdjacentFaces2();

            return (Face.Converter.Convert(adjacentFaces[0]), Face.Converter.Convert(adjacentFaces[1]));
        }

        public List<Point> IntersectEdge(Edge otherEdge)
        {
            // Each edge's end points, already in assembly space, are passed as the limits for the
            // curve intersection.
            var (start, end) = this.GetPoints();
            var (otherStart, otherEnd) = otherEdge.GetPoints();

            return this.GetCurve().IntersectCurve(otherEdge.GetCurve(), start, end, otherStart, otherEnd);
        }

        public EdgeBounds GetBounds()
        {
            // Reads the range straight from the interop parameter data rather than through the
            // CurveParamData wrapper.
            SolidWorks.Interop.sldworks.CurveParamData data = this.edge.GetCurveParams3();
            return new EdgeBounds(data.UMinValue, data.UMaxValue);
        }

        /// <summary>
        /// Compares curve type, then parameter bounds within 1e-6, then samples resolution plus one
        /// points at equal steps; with bounds 0 to 4 and resolution 2 the step is 2 and points at
        /// 0, 2 and 4 are compared. The same parameter is evaluated on both edges, so matching
        /// shapes with different parameterizations do not count as equal.
        /// </summary>
        public bool IsEqual(Edge otherEdge, int resolution = 2)
        {
            CurveType type = this.GetCurve().GetCurveType();
            CurveType otherType = otherEdge.GetCurve().GetCurveType();
            if (type != otherType)
            {
                return false;
            }
            
            EdgeBounds bounds = this.GetBounds();
            EdgeBounds otherBounds = otherEdge.GetBounds();
            if (!bounds.EqualsRoughly(otherBounds))
            {
                return false;
            }

            double interval = bounds.UInterval(resolution);
            for (int i = 0; i <= resolution; i++)
            {
                double parameter = bounds.uMin + i * interval;
            
                Point pointOne = this.Evaluate(parameter);
                Point pointTwo = otherEdge.Evaluate(parameter);
                
                if (!CoreMath.EqualsRoughly(pointOne, pointTwo)) return false;
            }
            
            return true;
        }

        public double GetLength()
        {
            var bounds = this.GetBounds();
            // Measures the curve over the edge's whole parameter range, so the result is the
            // trimmed edge length, not the length of the underlying curve.
            return this.GetCurve().curve.GetLength3(bounds.uMin, bounds.uMax);
        }

        /// <summary>
        /// Tests if an edge is a full circle. There could possibly difference in floating points, so it is not recommended using "==" in this case
        /// </summary>
        /// <returns>True if this curve is a full circle</returns>
        public bool IsFullCircle()
        {
            var parameter = this.GetCurveParams();

            // A span of 6.2831850 gives 2π minus span of about 3.1e-7, below 1e-6, so it counts; a
            // span larger than 2π gives a negative difference and counts as well.
            if (parameter.CurveType == swCurveTypes_e.CIRCLE_TYPE && 2 * Math.PI - (parameter.UMax - parameter.UMin) < 1E-06)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Takes the centre-to-point directions at the range start and one third along the range
        /// and crosses them, so the normal follows the edge's parameter direction; the result is
        /// not renormalized and has the length of the sine of the angle between the two samples,
        /// 0.866 for a full circle.
        /// </summary>
        public Vector GetArcNormal()
        {
            if (!this.GetCurve().IsCircle)
            {
                throw new InvalidOperationException("Edge is not an arc");
            }
            
            EdgeBounds bounds = this.GetBounds();

            Point pointAtStart = this.Evaluate(bounds.uMin);
            Point pointQuarterWay = this.Evaluate(bounds.uMin + bounds.UInterval(3));

            (Point position, Vector xAxis, double radius) = this.GetCurve().GetCircleParams();

            Vector vectorStart = pointAtStart.Subtract(position).Normalize();
            Vector vectorQuarter = pointQuarterWay.Subtract(position).Normalize();

            return vectorStart.Cross(vectorQuarter);
        }

        public List<Edge> GetTangentEdges()
        {
            // A null result stays null through the cast and becomes an empty list.
            var tangentEdges = (object[]) edge.GetTangentEdges();

            return tangentEdges?.Select(obj => Converter.Convert(obj)).ToList() ?? new List<Edge>();
        }

        #region XML
        public XmlSchema? GetSchema() => null;

        /// <summary>
        /// Expects an attribute named after the class holding a persistent reference written by
        /// WriteXml; the resolved wrapper's raw edge is copied in, and Skip moves the reader past
        /// the element.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();

            Edge edge = PersistReference.FromHexString(reader.GetAttribute(nameof(Edge))!).GetObject<Edge>();

            this.edge = edge.edge;

            reader.Skip();
        }

        public void WriteXml(XmlWriter writer)
        {
            // Writes only the attribute, which is all ReadXml reads back.
            writer.WriteAttributeString(nameof(Edge), PersistReference.Create(this).ToHexString());
        }
        #endregion
    }

    /// <param name="uMin"> starting parameter of the edge </param>
    /// <param name="uMax"> ending parameter of the edge </param>
    public readonly struct EdgeBounds
    {
        public readonly double uMin;
        public readonly double uMax;

        public EdgeBounds(double uMin, double uMax)
        {
            this.uMin = uMin;
            this.uMax = uMax;
        }

        /// <summary>
        /// Splits the range into equal steps; with uMin 0, uMax 6 and resolution 3 the step is 2.
        /// </summary>
        public double UInterval(int resolution) => (uMax - uMin) / resolution;
        
        public bool EqualsRoughly(EdgeBounds otherBounds)
        {
            static bool DifferenceLowerThanDelta(double value, double otherValue)
            {
                // Uses the same 1e-6 tolerance as IsFullCircle.
                return Math.Abs(value - otherValue) < 1E-6;
            }
            
            // Both bounds are always compared because &= does not short-circuit; the result is
            // true only when both lie within tolerance.
            bool result = true;
            result &= DifferenceLowerThanDelta(this.uMin, otherBounds.uMin);
            result &= DifferenceLowerThanDelta(this.uMax, otherBounds.uMax);
            return result;
        }
    }
}
