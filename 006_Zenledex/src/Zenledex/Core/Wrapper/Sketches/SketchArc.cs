/*
 * Wraps a SolidWorks sketch arc so callers read and write its center, start and end points in
 * sketch coordinates. When the owning sketch returns a block instance, the getters map each raw
 * point through that instance's block-to-sketch matrix. SetCoords applies the inverse matrix
 * before writing, so points inside a block are handled in the enclosing sketch's frame. The
 * interop object lives in a public field that the IWrapper Data property also exposes, and
 * conversion to segment and point wrappers goes through the shared converters.
 */
using System;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;

namespace Zenledex.Core.Wrapper.Sketches
{
    public sealed class SketchArc : IWrapper, IHasConverter<SketchArc>
    {
        public SolidWorks.Interop.sldworks.SketchArc arc = null;

        object IWrapper.Data { 
            get => arc;
            // The cast means assigning a non-null object of another type throws
            // InvalidCastException instead of storing it.
            set => arc = (SolidWorks.Interop.sldworks.SketchArc)value;
        }

        IConverter<SketchArc> IHasConverter<SketchArc>.GetConverter() => Converter;
        internal static IConverter<SketchArc> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.SketchArc, SketchArc>();
        /// <summary>
        /// The arc is cast with as, so if the interop object is not a SketchSegment the converter
        /// is handed null.
        /// </summary>
        public SketchSegment ToSketchSegment() => SketchSegment.Converter.Convert(arc as SolidWorks.Interop.sldworks.SketchSegment);
        public static explicit operator SketchSegment(SketchArc arc) => arc.ToSketchSegment();
        public Point Center
        {
            get
            {
                SolidWorks.Interop.sldworks.SketchPoint point = arc.GetCenterPoint2();
                // The block instance count is passed straight to IGetSketchBlockInstances, and
                // only a non-null result triggers the transform; otherwise the point's raw X, Y, Z
                // are returned unchanged.
                var count = ToSketchSegment().GetSketch().SwSketch.GetSketchBlockInstanceCount();
                var instance = ToSketchSegment().GetSketch().SwSketch.IGetSketchBlockInstances(count);
                if (instance != null)
                {
                    var matrix = instance.BlockToSketchTransform.ToMatrix();
                    return new Point(point.X, point.Y, point.Z).Transform(matrix);
                }
                else
                {
                    return new Point(point.X, point.Y, point.Z);
                }
            }
            // The setter undoes the getter's block transform, so a value read from the getter
            // writes back to the same place.
            set
            {
                SolidWorks.Interop.sldworks.SketchPoint point = arc.GetCenterPoint2();
                SetCoords(point, value);
            }
        }
        /// <summary>
        /// Shared by all three point setters. For example, if the block-to-sketch matrix translates
        /// by (10, 0, 0), setting (12, 0, 0) writes (2, 0, 0), which the getter reads back as (12,
        /// 0, 0).
        /// </summary>
        private void SetCoords(SolidWorks.Interop.sldworks.SketchPoint point, Point value)
        {
            int count = ToSketchSegment().GetSketch().SwSketch.GetSketchBlockInstanceCount();
            var instance = ToSketchSegment().GetSketch().SwSketch.IGetSketchBlockInstances(count);
            if (instance != null) value = value.Transform(instance.BlockToSketchTransform.ToMatrix().Invert());
            point.SetCoords(value.X, value.Y, value.Z);
        }
        public Point StartPoint
        {
            get
            {
                SolidWorks.Interop.sldworks.SketchPoint point = arc.GetStartPoint2();
                var count = ToSketchSegment().GetSketch().SwSketch.GetSketchBlockInstanceCount();
                var instance = ToSketchSegment().GetSketch().SwSketch.IGetSketchBlockInstances(count);
                if (instance != null)
                {
                    var matrix = instance.BlockToSketchTransform.ToMatrix();
                    var result = new Point(point.X, point.Y, point.Z).Transform(matrix);
                    return result;
                }
                else
                {
                    return new Point(point.X, point.Y, point.Z);
                }
            }
            set
            {
                SolidWorks.Interop.sldworks.SketchPoint point = arc.GetStartPoint2();
                SetCoords(point, value);
            }
        }
        public Point EndPoint
        {
            get
            {
                SolidWorks.Interop.sldworks.SketchPoint point = arc.GetEndPoint2();
                var count = ToSketchSegment().GetSketch().SwSketch.GetSketchBlockInstanceCount();
                var instance = ToSketchSegment().GetSketch().SwSketch.IGetSketchBlockInstances(count);
                if (instance != null)
                {
                    var matrix = instance.BlockToSketchTransform.ToMatrix();
                    var result = new Point(point.X, point.Y, point.Z).Transform(matrix);
                    return result;
                }
                else
                {
                    return new Point(point.X, point.Y, point.Z);
                }
            }
            set
            {
                SolidWorks.Interop.sldworks.SketchPoint point = arc.GetEndPoint2();
                SetCoords(point, value);
            }
        }
        /// <summary>
        /// Radius is read and written directly, with no block transform, unlike the point
        /// properties.
        /// </summary>
        public double Radius { get => arc.GetRadius(); set => arc.SetRadius(value); }
        public Vector Normal
        {
            get
            {
                // Only the first three entries of the returned array are used, as X, Y and Z.
                double[] normal = arc.GetNormalVector();
                return new Vector(normal[0], normal[1], normal[2]);
            }
        }
        /// <summary>
        /// Both flags are true only when the interop call returns exactly 1; any other value gives
        /// false.
        /// </summary>
        public bool RotationDirection => arc.GetRotationDir() == 1;
        public bool IsCircle => arc.IsCircle() == 1;
        /// <summary>
        /// The points come back in start, end, center order as wrapped sketch points, with no block
        /// transform applied, unlike the Point properties.
        /// </summary>
        public (SketchPoint, SketchPoint, SketchPoint) GetSketchPoints() =>
            new ValueTuple<SketchPoint, SketchPoint, SketchPoint>(
                SketchPoint.Converter.Convert(arc.GetStartPoint2()),
                SketchPoint.Converter.Convert(arc.GetEndPoint2()),
                SketchPoint.Converter.Convert(arc.GetCenterPoint2()));
    }
}
