/*
 * Wraps a SolidWorks coedge, the directed use of an edge inside a loop, and exposes its points,
 * neighbours and length. Direction-dependent queries ask the underlying edge and swap start and
 * end whenever the coedge's sense disagrees with the edge.
 */
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;
using System;
using System.Text;

namespace Zenledex.Core.Wrapper.Entities
{
    public sealed class CoEdge : IWrapper, IHasConverter<CoEdge>
    {
        #region Internals

        internal SolidWorks.Interop.sldworks.CoEdge coEdge;
        /// <summary>
        /// Setting Data casts to the interop coedge type, so assigning any other object throws
        /// InvalidCastException.
        /// </summary>
        object IWrapper.Data { get => coEdge; set => coEdge = (SolidWorks.Interop.sldworks.CoEdge)value; }
        IConverter<CoEdge> IHasConverter<CoEdge>.GetConverter() => Converter;
        internal static IConverter<CoEdge> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.CoEdge, CoEdge>();

        #endregion Internals

        #region Points

        public Point Evaluate(double parameter)
        {
            // Requests zero derivatives, so only the first three entries, the x, y and z position,
            // are read.
            double[] xyz = coEdge.Evaluate2(parameter, 0);
            return new Point(xyz[0], xyz[1], xyz[2]);
        }

        #endregion Points

        #region Data

        public Edge GetEdge() => Edge.Converter.Convert(coEdge.GetEdge());

        /// <summary>
        /// When the coedge's own curve converts to null, the curve of its edge is used instead.
        /// </summary>
        public Curve GetCurve() => Curve.Converter.Convert(coEdge.GetCurve()) ?? GetEdge().GetCurve();

        public Loop GetLoop() => Loop.Converter.Convert(coEdge.GetLoop());

        public CoEdge GetParter() => Converter.Convert(coEdge.GetPartner());

        public bool IsInEdgeSense() => coEdge.GetSense();

        public Vertex GetStartVertex()
        {
            // A false sense means the coedge runs opposite to its edge, so the edge's end becomes
            // this start.
            if (!IsInEdgeSense())
                return GetEdge().GetEndVertex();
            return GetEdge().GetStartVertex();
        }

        public Vertex GetEndVertex()
        {
            if (!IsInEdgeSense())
                return GetEdge().GetStartVertex();
            return GetEdge().GetEndVertex();
        }

        public EdgeBounds GetBounds()
        {
            SolidWorks.Interop.sldworks.CurveParamData param = coEdge.GetCurveParams();
            return new EdgeBounds(param.UMinValue, param.UMaxValue);
        }

        public (Point, Point) GetPoints()
        {
            (Point start, Point end) = GetEdge().GetPoints();
            if (IsInEdgeSense())
                return (start, end);
            else
                return (end, start);
        }

        public double GetLength()
        {
            EdgeBounds bounds = GetBounds();
            // Measures the curve only between the coedge's parameter bounds.
            return GetCurve().curve.GetLength3(bounds.uMin, bounds.uMax);
        }

        #endregion Data
    }
}
