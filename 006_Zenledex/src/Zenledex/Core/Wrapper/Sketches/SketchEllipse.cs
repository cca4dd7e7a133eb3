/*
 * Wraps a SolidWorks sketch ellipse so that its center, start, end, major and minor points can be
 * read and written as Numerics.Point values in sketch space. Each getter fetches the raw interop
 * point. It then reaches the owning sketch through ToSketchSegment and GetSketch, and asks the
 * sketch for a block instance using its block instance count. If an instance comes back, the point
 * is mapped through that instance's BlockToSketchTransform. Each setter goes through SetCoords,
 * which applies the inverse of that transform before writing. The ellipse field must be set
 * through IWrapper.Data first, since every point property and RotationDirection dereference it.
 */
using System;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Sketches;

namespace Zenledex.Core.Wrapper.Sketches
{
    public class SketchEllipse : IWrapper, IHasConverter<SketchEllipse>
    {
        public SketchEllipse()
        {
        }

        /// <summary>
        /// A single shared converter, typed from the interop SketchEllipse to this wrapper,
        /// returned by the explicit IHasConverter implementation below.
        /// </summary>
        internal static IConverter<SketchEllipse> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.SketchEllipse, SketchEllipse>();
        /// <summary>
        /// The wrapped interop object, which stays null until IWrapper.Data is assigned.
        /// </summary>
        internal SolidWorks.Interop.sldworks.SketchEllipse ellipse;

        object IWrapper.Data
        {
            get
            {
                return ellipse;
            }
            set
            {
                // The direct cast makes assigning anything other than an interop SketchEllipse
                // throw InvalidCastException, instead of silently storing null.
                ellipse = (SolidWorks.Interop.sldworks.SketchEllipse)value;
            }
        }

        IConverter<SketchEllipse> IHasConverter<SketchEllipse>.GetConverter() => Converter;

        /// <summary>
        /// The as-cast hands the same interop object to the segment converter as a SketchSegment;
        /// the resulting wrapper is the only route the point accessors have to the owning sketch
        /// for the block lookup.
        /// </summary>
        public SketchSegment ToSketchSegment() => SketchSegment.Converter.Convert(ellipse as SolidWorks.Interop.sldworks.SketchSegment);

        /// <summary>
        /// Delegates to ToSketchSegment, so converting a null SketchEllipse throws
        /// NullReferenceException.
        /// </summary>
        public static explicit operator SketchSegment(SketchEllipse ellipse) => ellipse.ToSketchSegment();

        public Point Center
        {
            get
            {
                SolidWorks.Interop.sldworks.SketchPoint center = ellipse.GetCenterPoint2();
                // The sketch is resolved through ToSketchSegment twice, once for the count and
                // again for the instance lookup that takes that count.
                int block_count = ToSketchSegment().GetSketch().SwSketch.GetSketchBlockInstanceCount();
                SolidWorks.Interop.sldworks.ISketchBlockInstance sketch_block = ToSketchSegment().GetSketch().SwSketch.IGetSketchBlockInstances(block_count);
                Matrix? block_transform = null;
                // Only a non-null block instance produces a matrix; when no instance comes back,
                // the raw coordinates are returned unchanged.
                if (sketch_block != null) block_transform = sketch_block.BlockToSketchTransform.ToMatrix();
                // Example: if the block transform shifts points by 10 along X, a raw center at
                // (0,0,0) reads back as (10,0,0).
                return (block_transform != null) ? new Point(center.X, center.Y, center.Z).Transform(block_transform.Value) : new Point(center.X, center.Y, center.Z);
            }
            // The setter undoes the getter's block transform, so a value read from the getter
            // writes back to the same place.
            set => SetCoords((SolidWorks.Interop.sldworks.SketchPoint)ellipse.GetCenterPoint2(), value);
        }

        public Point StartPoint
        {
            get
            {
                SolidWorks.Interop.sldworks.SketchPoint startpt = ellipse.GetStartPoint2();
                // Same block lookup and optional transform as Center, applied to the start point.
                int block_count = ToSketchSegment().GetSketch().SwSketch.GetSketchBlockInstanceCount();
                SolidWorks.Interop.sldworks.ISketchBlockInstance sketch_block = ToSketchSegment().GetSketch().SwSketch.IGetSketchBlockInstances(block_count);
                Matrix? block_transform = null;
                if (sketch_block != null) block_transform = sketch_block.BlockToSketchTransform.ToMatrix();
                return (block_transform != null) ? new Point(startpt.X, startpt.Y, startpt.Z).Transform(block_transform.Value) : new Point(startpt.X, startpt.Y, startpt.Z);
            }
            set => SetCoords((SolidWorks.Interop.sldworks.SketchPoint)ellipse.GetStartPoint2(), value);
        }
        public Point EndPoint
        {
            get
            {
                SolidWorks.Interop.sldworks.SketchPoint endpt = ellipse.GetEndPoint2();
                // Same block lookup and optional transform as Center, applied to the end point.
                int block_count = ToSketchSegment().GetSketch().SwSketch.GetSketchBlockInstanceCount();
                SolidWorks.Interop.sldworks.ISketchBlockInstance sketch_block = ToSketchSegment().GetSketch().SwSketch.IGetSketchBlockInstances(block_count);
                Matrix? block_transform = null;
                if (sketch_block != null) block_transform = sketch_block.BlockToSketchTransform.ToMatrix();
                return (block_transform != null) ? new Point(endpt.X, endpt.Y, endpt.Z).Transform(block_transform.Value) : new Point(endpt.X, endpt.Y, endpt.Z);
            }
            set => SetCoords((SolidWorks.Interop.sldworks.SketchPoint)ellipse.GetEndPoint2(), value);
        }

        public Point MajorPoint
        {
            get
            {
                SolidWorks.Interop.sldworks.SketchPoint majorpt = ellipse.GetMajorPoint2();
                // Same block lookup and optional transform as Center, applied to the major-axis
                // point.
                int block_count = ToSketchSegment().GetSketch().SwSketch.GetSketchBlockInstanceCount();
                SolidWorks.Interop.sldworks.ISketchBlockInstance sketch_block = ToSketchSegment().GetSketch().SwSketch.IGetSketchBlockInstances(block_count);
                Matrix? block_transform = null;
                if (sketch_block != null) block_transform = sketch_block.BlockToSketchTransform.ToMatrix();
                return (block_transform != null) ? new Point(majorpt.X, majorpt.Y, majorpt.Z).Transform(block_transform.Value) : new Point(majorpt.X, majorpt.Y, majorpt.Z);
            }
            set => SetCoords((SolidWorks.Interop.sldworks.SketchPoint)ellipse.GetMajorPoint2(), value);
        }
        public Point MinorPoint
        {
            get
            {
                SolidWorks.Interop.sldworks.SketchPoint minorpt = ellipse.GetMinorPoint2();
                // Same block lookup and optional transform as Center, applied to the minor-axis
                // point.
                int block_count = ToSketchSegment().GetSketch().SwSketch.GetSketchBlockInstanceCount();
                SolidWorks.Interop.sldworks.ISketchBlockInstance sketch_block = ToSketchSegment().GetSketch().SwSketch.IGetSketchBlockInstances(block_count);
                Matrix? block_transform = null;
                if (sketch_block != null) block_transform = sketch_block.BlockToSketchTransform.ToMatrix();
                return (block_transform != null) ? new Point(minorpt.X, minorpt.Y, minorpt.Z).Transform(block_transform.Value) : new Point(minorpt.X, minorpt.Y, minorpt.Z);
            }
            set => SetCoords((SolidWorks.Interop.sldworks.SketchPoint)ellipse.GetMinorPoint2(), value);
        }

        /// <summary>
        /// Maps a sketch-space value back through the inverse of the getters' block transform and
        /// writes it to the ellipse's own point.
        /// </summary>
        private void SetCoords(SolidWorks.Interop.sldworks.SketchPoint point, Point value)
        {
            // Repeats the getters' lookup steps so that the inverse is taken from the same block
            // instance the getters use.
            int block_count = ToSketchSegment().GetSketch().SwSketch.GetSketchBlockInstanceCount();
            SolidWorks.Interop.sldworks.ISketchBlockInstance sketch_block = ToSketchSegment().GetSketch().SwSketch.IGetSketchBlockInstances(block_count);
            // Continuing the Center example, setting (10,0,0) is mapped back through the inverted
            // shift and writes (0,0,0) to the interop point; with no block instance the value is
            // written as given.
            if (sketch_block != null) value = value.Transform(sketch_block.BlockToSketchTransform.ToMatrix().Invert());
            // Writes straight into the model through the interop point passed in by the calling
            // setter.
            point.SetCoords(value.X, value.Y, value.Z);
        }

        /// <summary>
        /// Passes through the raw integer from GetRotationDir without any mapping.
        /// </summary>
        public int RotationDirection => ellipse.GetRotationDir();
    }
}
