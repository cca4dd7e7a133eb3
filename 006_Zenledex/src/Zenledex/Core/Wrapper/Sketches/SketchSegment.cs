/*
 * Wraps a SolidWorks sketch segment and gives typed access to it. GetSegmentType maps the interop
 * integer type code to SegmentType, and each To... conversion checks that type first. On a
 * mismatch it returns null, and the Strict forms throw instead. Geometry queries fetch the
 * underlying Curve through GetCurve and hand evaluation to it. IsEqual combines curve type, bounds
 * and sampled positions to compare two segments.
 */
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Sketches.Splines;
using System;
using System.Collections.Generic;
using System.Linq;


using Zenledex.Core.Wrapper.Base;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

#nullable enable
#pragma warning disable CS8618
namespace Zenledex.Core.Wrapper.Sketches
{
    using SketchSegment__SketchSegment = SolidWorks.Interop.sldworks.SketchSegment;
    using SketchSpline = Zenledex.Core.Wrapper.Sketches.Splines.SketchSpline;

    public sealed class SketchSegment : IWrapper, IHasConverter<SketchSegment>
    {
        /// <summary>
        /// The IWrapper Data setter casts into this field, so assigning an object of another type
        /// throws InvalidCastException.
        /// </summary>
        public SketchSegment__SketchSegment segment;
        object? IWrapper.Data
        {
            get { return this.segment; }
            set { this.segment = (SketchSegment__SketchSegment)value; }
        }
        internal static IConverter<SketchSegment>  Converter { get; } = new WrapperConverter<SketchSegment__SketchSegment, SketchSegment>();

        IConverter<SketchSegment> IHasConverter<SketchSegment>.GetConverter() => Converter;

        /// <summary>
        /// The type check runs first, so a segment that is not a line gives null instead of being
        /// converted. The `as` cast hands the converter the interop line interface.
        /// </summary>
        public SketchLine? ToSketchLine() => this.GetSegmentType() switch
        {
            SegmentType.Line => SketchLine.Converter.Convert(this.segment as SolidWorks.Interop.sldworks.SketchLine),
            _ => null
        };
        /// <summary>
        /// Turns a null from ToSketchLine into InvalidOperationException, so callers get either a
        /// line or an exception.
        /// </summary>
        public SketchLine ToSketchLineStrict() =>
            this.ToSketchLine() ?? throw new InvalidOperationException("Segment does not represent a line");

        public SketchArc? ToSketchArc() => this.GetSegmentType() switch
        {
            SegmentType.Arc => SketchArc.Converter.Convert(this.segment as SolidWorks.Interop.sldworks.SketchArc),
            _ => null
        };
        public SketchArc ToSketchArcStrict() =>
            this.ToSketchArc() ?? throw new InvalidOperationException("Segment does not represent an arc");
        public SketchEllipse? ToSketchEllipse() => this.GetSegmentType() switch
        {
            SegmentType.Ellipse => SketchEllipse.Converter.Convert(this.segment as SolidWorks.Interop.sldworks.SketchEllipse),
            _ => null
        };
        public SketchEllipse ToSketchEllipseStrict() =>
            this.ToSketchEllipse() ?? throw new InvalidOperationException("Segment does not represent an ellipse");
        public SketchParabola? ToSketchParabola() => this.GetSegmentType() switch
        {
            SegmentType.Parabola => SketchParabola.Converter.Convert(this.segment as SolidWorks.Interop.sldworks.SketchParabola),
            _ => null
        };
        public SketchParabola ToSketchParabolaStrict() =>
            this.ToSketchParabola() ?? throw new InvalidOperationException("Segment does not represent a parabola");
        public SketchSpline? ToSketchSpline() => this.GetSegmentType() switch
        {
            SegmentType.Spline => SketchSpline.Converter.Convert(this.segment as SolidWorks.Interop.sldworks.SketchSpline),
            _ => null
        };
        /// <summary>
        /// There is no Strict form for text; the result is null for every segment that is not text.
        /// </summary>
        public SketchText? ToSketchText() => this.GetSegmentType() switch
        {
            SegmentType.Text => SketchText.Converter.Convert(this.segment as SolidWorks.Interop.sldworks.SketchText),
            _ => null
        };
        public SketchSpline ToSketchSplineStrict() =>
            this.ToSketchSpline() ?? throw new InvalidOperationException("Segment does not represent a spline");


        /// <summary>
        /// The interop status integer is cast directly to swConstrainedStatus_e.
        /// </summary>
        public swConstrainedStatus_e Status => 
            (swConstrainedStatus_e)this.segment.Status;
        public bool IsConstructionGeometry
        {
            get => this.segment.ConstructionGeometry;
            set => this.segment.ConstructionGeometry = value;
        }
        public double GetLength() => this.segment.GetLength();

        /// <summary>
        /// The cast to ISketchSegment calls the interop GetType, which returns an integer code,
        /// rather than object.GetType. Codes 0 to 5 map in order to line, arc, ellipse, spline,
        /// text and parabola, and any other code gives None.
        /// </summary>
        public SegmentType GetSegmentType() => 
            ((ISketchSegment)this.segment).GetType() switch
            {
                0 => SegmentType.Line,
                1 => SegmentType.Arc,
                2 => SegmentType.Ellipse,
                3 => SegmentType.Spline,
                4 => SegmentType.Text,
                5 => SegmentType.Parabola,
                _ => SegmentType.None
            };
        public bool Select(bool append, SelectData selectData) => 
            this.segment.Select4(append, selectData.selectData);
        /// <summary>
        /// Turns a false result from Select4 into a SolidworksException. The append flag chooses
        /// between adding to the current selection and replacing it.
        /// </summary>
        public void SelectStrict(bool append, SelectData selectData)
        {
            if (!this.Select(append, selectData))
                throw new SolidworksException("Could not select Entity");
        }
        public Sketch GetSketch() => 
            Sketch.Converter.Convert(this.segment.GetSketch());
        public Curve GetCurve()
        {
            // The COM curve is held as dynamic, so the Convert call is resolved at run time.
            dynamic swCurve = this.segment.GetCurve();
            return SwConverter.Convert<Curve>(swCurve);
        }
        public string[] GetConstraints() => 
            (string[])this.segment.GetConstraints();
        /// <summary>
        /// Each curve type is converted to its own wrapper to read its end points. Text and unknown
        /// segments fall to the default and return (Point.Zero, Point.Zero).
        /// </summary>
        public (Point startPoint, Point endPoint) GetPoints()
        {
            switch (this.GetSegmentType())
            {
                case SegmentType.Arc:
                    SketchArc arc = SketchArc.Converter.Convert(this.segment);
                    return (arc.StartPoint, arc.EndPoint);
                case SegmentType.Ellipse:
                    SketchEllipse ellipse = SketchEllipse.Converter.Convert(this.segment);
                    return (ellipse.StartPoint, ellipse.EndPoint);
                case SegmentType.Line:
                    SketchLine line = SketchLine.Converter.Convert(this.segment);
                    return (line.GetStart(), line.GetEnd());
                case SegmentType.Parabola:
                    SketchParabola parabola = SketchParabola.Converter.Convert(this.segment);
                    return (parabola.StartPoint, parabola.EndPoint);
                case SegmentType.Spline:
                    SketchSpline spline = SketchSpline.Converter.Convert(this.segment);
                    return (spline.StartPoint, spline.EndPoint);
                default:
                    return (Point.Zero, Point.Zero);
            }
        }
        /// <summary>
        /// Every evaluation method fetches the curve again through GetCurve on each call; the
        /// parameter is in the curve's u range given by GetBounds.
        /// </summary>
        public Point EvaluatePosition(double uParameter) =>
            this.GetCurve().EvaluatePosition(uParameter);

        public Vector EvaluateTangent(double uParameter) => 
            GetCurve().EvaluateTangent(uParameter);

        public Point Evaluate(double uParameter, out Vector tangent) => 
            this.GetCurve().Evaluate(uParameter, out tangent);

        public double ReverseEvaluate(Point position) => 
            this.GetCurve().ReverseEvaluate(position);
        /// <summary>
        /// Builds bounds from both the curve and this segment; IsEqual uses their UMin and
        /// UInterval.
        /// </summary>
        public Curve.CurveBounds GetBounds() =>
            new(this.GetCurve(), this);
        public string GetName() => 
            this.segment.GetName();
        /// <summary>
        /// Each element of the interop array is converted to a SketchPath, keeping its order.
        /// </summary>
        public List<SketchPath> GetSketchPaths() => 
            (this.segment.GetSketchPaths() as object[])!
            .Select(obj => SketchPath.Converter.Convert(obj))
            .ToList();
        /// <summary>
        /// The cheaper tests run first: differing curve types, or bounds that are not roughly
        /// equal, end the check before any sampling. Both segments are then evaluated at the same u
        /// values, UMin plus i times the interval, for i from 0 to resolution inclusive. With the
        /// default resolution of 2, three positions are compared, and the first pair that is not
        /// roughly equal returns false.
        /// </summary>
        public bool IsEqual(SketchSegment otherSegment, int resolution = 2)
        {
            CurveType curveType = this.GetCurve().GetCurveType();
            CurveType otherCurveType = otherSegment.GetCurve().GetCurveType();
            if (curveType != otherCurveType)
                return false;
            Curve.CurveBounds bounds = this.GetBounds();
            Curve.CurveBounds otherBounds = otherSegment.GetBounds();
            if (!bounds.EqualsRoughly(otherBounds))
                return false;
            double u_interval = bounds.UInterval(resolution);
            for (int i = 0; i <= resolution; i++)
            {
                double uParameter = bounds.UMin + i * u_interval;
                Point p1 = this.EvaluatePosition(uParameter);
                Point p2 = otherSegment.EvaluatePosition(uParameter);
                if (!p1.EqualsRoughly(p2))
                    return false;
            }
            return true;
        }
    }
}
