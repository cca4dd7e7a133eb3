/*
 * Wraps a SolidWorks sketch line, exposing its start and end positions in sketch space and its
 * endpoint objects as SketchPoint wrappers. GetStart and GetEnd reach the owning sketch through
 * ToSketchSegment and look up a block instance. If an instance is found, they map the raw point
 * through its BlockToSketchTransform. SetStart and SetEnd go through SetCoords, which applies the
 * inverse before writing. GetSketchPoints skips the transform and wraps the raw interop points.
 */
using System;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Sketches;

namespace Zenledex.Core.Wrapper.Sketches
{
    public sealed class SketchLine : IWrapper, IHasConverter<SketchLine>
    {
        public SketchLine()
        {
        }

        /// <summary>
        /// A single shared converter from the interop SketchLine to this wrapper, returned by the
        /// explicit IHasConverter implementation.
        /// </summary>
        internal static IConverter<SketchLine> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.SketchLine, SketchLine>();
        /// <summary>
        /// The wrapped interop line, null until IWrapper.Data is set, which every method below
        /// dereferences.
        /// </summary>
        internal SolidWorks.Interop.sldworks.SketchLine line;

        object IWrapper.Data
        {
            get
            {
                return line;
            }
            set
            {
                // The direct cast throws on a value that is not an interop SketchLine.
                line = (SolidWorks.Interop.sldworks.SketchLine)value;
            }
        }

        IConverter<SketchLine> IHasConverter<SketchLine>.GetConverter() => Converter;

        /// <summary>
        /// Delegates to ToSketchSegment, so converting a null SketchLine throws
        /// NullReferenceException.
        /// </summary>
        public static explicit operator SketchSegment(SketchLine line) => line.ToSketchSegment();

        public Numerics.Point GetStart()
        {
            SolidWorks.Interop.sldworks.SketchPoint point = line.GetStartPoint2();
            // The block instance count taken from the owning sketch is passed back in to fetch the
            // instance whose transform applies.
            int block_count = ToSketchSegment().GetSketch().SwSketch.GetSketchBlockInstanceCount();
            SolidWorks.Interop.sldworks.ISketchBlockInstance sketch_block = ToSketchSegment().GetSketch().SwSketch.IGetSketchBlockInstances(block_count);
			Numerics.Matrix? block_transform = null;
            if (sketch_block != null) block_transform = sketch_block.BlockToSketchTransform.ToMatrix();
            // With no block instance, the raw coordinates are returned unchanged.
            return (block_transform != null) ? new Numerics.Point(point.X, point.Y, point.Z).Transform(block_transform.Value) : new Numerics.Point(point.X, point.Y, point.Z);
        }
        public Numerics.Point GetEnd()
        {
            SolidWorks.Interop.sldworks.SketchPoint point = line.GetEndPoint2();
            // Same lookup and optional transform as GetStart, applied to the end point.
            int block_count = ToSketchSegment().GetSketch().SwSketch.GetSketchBlockInstanceCount();
            SolidWorks.Interop.sldworks.ISketchBlockInstance sketch_block = ToSketchSegment().GetSketch().SwSketch.IGetSketchBlockInstances(block_count);
			Numerics.Matrix? block_transform = null;
			if (sketch_block != null) block_transform = sketch_block.BlockToSketchTransform.ToMatrix();
			return (block_transform != null) ? new Numerics.Point(point.X, point.Y, point.Z).Transform(block_transform.Value) : new Numerics.Point(point.X, point.Y, point.Z);
        }
        /// <summary>
        /// Undoes the block-to-sketch transform GetStart and GetEnd apply, so a position read
        /// from them writes back to the same place.
        /// </summary>
        public void SetStart(Numerics.Point position) => SetCoords((SolidWorks.Interop.sldworks.SketchPoint)line.GetStartPoint2(), position);
        /// <summary>
        /// Same inverse mapping as SetStart, applied to the end point.
        /// </summary>
        public void SetEnd(Numerics.Point position) => SetCoords((SolidWorks.Interop.sldworks.SketchPoint)line.GetEndPoint2(), position);
        private void SetCoords(SolidWorks.Interop.sldworks.SketchPoint point, Numerics.Point position)
        {
            int block_count = ToSketchSegment().GetSketch().SwSketch.GetSketchBlockInstanceCount();
            SolidWorks.Interop.sldworks.ISketchBlockInstance sketch_block = ToSketchSegment().GetSketch().SwSketch.IGetSketchBlockInstances(block_count);
            // Inverting the same matrix the getters use lets a value read from GetStart or GetEnd
            // write back to its original raw position.
            if (sketch_block != null) position = position.Transform(sketch_block.BlockToSketchTransform.ToMatrix().Invert());
            point.SetCoords(position.X, position.Y, position.Z);
        }
        /// <summary>
        /// Wraps the interop line as a segment; the getters and SetCoords use it only to reach the
        /// owning sketch.
        /// </summary>
        public SketchSegment ToSketchSegment() => SketchSegment.Converter.Convert(line);
        /// <summary>
        /// No block transform is applied here, so when a block instance exists these points'
        /// coordinates can differ from GetStart and GetEnd.
        /// </summary>
        public (SketchPoint Start, SketchPoint End) GetSketchPoints()
        {
            SolidWorks.Interop.sldworks.SketchPoint start = line.GetStartPoint2();
            SolidWorks.Interop.sldworks.SketchPoint end = line.GetEndPoint2();
            return (SketchPoint.Converter.Convert(start), SketchPoint.Converter.Convert(end));
        }
    }
}
