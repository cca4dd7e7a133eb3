/*
 * Wraps a SolidWorks sketch parabola and exposes its apex, focal, start and end points as Point
 * values in sketch space. Each point getter reads the raw SketchPoint and reaches the owning
 * sketch by converting this parabola to a SketchSegment. It asks that sketch for a block instance
 * and, when one comes back, maps the coordinates through that instance's block-to-sketch
 * transform. Each setter goes through SetCoords, which applies the inverse transform before
 * writing, while SetPoints writes all four points at once in raw coordinates.
 */
using System;
using System.Text;
using Zenledex.Core.Wrapper.Base;
using SolidWorks.Interop.sldworks;
using Zenledex.Core.Numerics;

namespace Zenledex.Core.Wrapper.Sketches
{
    /// <summary>
    /// Wrapper class for <see cref="SolidWorks.Interop.sldworks.SketchParabola"/>
    /// </summary>
    public class SketchParabola 
        : IWrapper, IHasConverter<SketchParabola>
    {
        public SketchParabola() { }

        /// <summary>
        /// The converter assigns this raw interop object through IWrapper.Data, and every member
        /// dereferences it, so the wrapper is only usable after conversion.
        /// </summary>
        internal SolidWorks.Interop.sldworks.SketchParabola parabola;

        object IWrapper.Data
        {
            get
            {
                return parabola;
            }
            set
            {
                parabola = (SolidWorks.Interop.sldworks.SketchParabola)value;
            }
        }

        public static explicit operator SketchSegment (SketchParabola parabola)
        {
            return parabola.ToSketchSegment();
        }

        public SketchSegment ToSketchSegment()
        {
            // Passes the same underlying interop object to the segment converter, so the result
            // views this parabola as a generic segment; the point properties rely on it to reach
            // the owning sketch.
            return SketchSegment.Converter.Convert(parabola);
        }

        #region Converter
        internal static IConverter<SketchParabola> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.SketchParabola, SketchParabola>();
        IConverter<SketchParabola> IHasConverter<SketchParabola>.GetConverter() => Converter;
        #endregion


        public Point ApexPoint 
        {
            get
            {
                SolidWorks.Interop.sldworks.SketchPoint coords = parabola.GetApexPoint2();

                // The instance count is passed straight to IGetSketchBlockInstances, and a null
                // result means the coordinates are used unchanged.
                int count = ToSketchSegment().GetSketch().SwSketch.GetSketchBlockInstanceCount();
                ISketchBlockInstance blockInstance = ToSketchSegment().GetSketch().SwSketch.IGetSketchBlockInstances(count);

                if (blockInstance != null)
                {
                    // For a block transform that only shifts by +1 in X, a raw apex at (2, 3, 0)
                    // is reported as (3, 3, 0).
                    Matrix swTransform = MathInterop.ToMatrix(blockInstance.BlockToSketchTransform);
                    return (new Point(coords.X, coords.Y, coords.Z)).Transform(swTransform);
                }
                else
                {
                    return new Point(coords.X, coords.Y, coords.Z);
                }
            }
            set
            {
                SolidWorks.Interop.sldworks.SketchPoint coords = parabola.GetApexPoint2();
                // Undoes the getter's block transform, so a point read from the getter writes
                // back to the same place.
                SetCoords(coords, value);
            }
        }

        /// <summary>
        /// Uses the same block lookup and transform as ApexPoint, applied to the focal point.
        /// </summary>
        public Point FocalPoint
        {
            get
            {
                SolidWorks.Interop.sldworks.SketchPoint coords = parabola.GetFocalPoint2();

                int count = ToSketchSegment().GetSketch().SwSketch.GetSketchBlockInstanceCount();
                ISketchBlockInstance blockInstance = ToSketchSegment().GetSketch().SwSketch.IGetSketchBlockInstances(count);

                if (blockInstance != null)
                {
                    Matrix swTransform = MathInterop.ToMatrix(blockInstance.BlockToSketchTransform);
                    return (new Point(coords.X, coords.Y, coords.Z)).Transform(swTransform);
                }
                else
                {
                    return new Point(coords.X, coords.Y, coords.Z);
                }
            }
            set
            {
                SolidWorks.Interop.sldworks.SketchPoint coords = parabola.GetFocalPoint2();
                SetCoords(coords, value);
            }
        }

        public Point StartPoint
        {
            get
            {
                SolidWorks.Interop.sldworks.SketchPoint coords = parabola.GetStartPoint2();

                int count = ToSketchSegment().GetSketch().SwSketch.GetSketchBlockInstanceCount();
                ISketchBlockInstance blockInstance = ToSketchSegment().GetSketch().SwSketch.IGetSketchBlockInstances(count);

                if (blockInstance != null)
                {
                    Matrix swTransform = MathInterop.ToMatrix(blockInstance.BlockToSketchTransform);
                    return (new Point(coords.X, coords.Y, coords.Z)).Transform(swTransform);
                }
                else
                {
                    return new Point(coords.X, coords.Y, coords.Z);
                }
            }
            set
            {
                SolidWorks.Interop.sldworks.SketchPoint coords = parabola.GetStartPoint2();
                SetCoords(coords, value);
            }
        }

        /// <summary>
        /// EndPoint follows the same read and write path as StartPoint.
        /// </summary>
        public Point EndPoint
        {
            get
            {
                SolidWorks.Interop.sldworks.SketchPoint coords = parabola.GetEndPoint2();

                int count = ToSketchSegment().GetSketch().SwSketch.GetSketchBlockInstanceCount();
                ISketchBlockInstance blockInstance = ToSketchSegment().GetSketch().SwSketch.IGetSketchBlockInstances(count);

                if (blockInstance != null)
                {
                    Matrix swTransform = MathInterop.ToMatrix(blockInstance.BlockToSketchTransform);
                    return (new Point(coords.X, coords.Y, coords.Z)).Transform(swTransform);
                }
                else
                {
                    return new Point(coords.X, coords.Y, coords.Z);
                }
            }
            set
            {
                SolidWorks.Interop.sldworks.SketchPoint coords = parabola.GetEndPoint2();
                SetCoords(coords, value);
            }
        }

        /// <summary>
        /// All four setters share this. It takes a point in sketch space and, when a block instance
        /// is found, maps it back through the inverted block-to-sketch transform. It then writes
        /// the result into the given raw SketchPoint. With the +1 X shift, writing (3, 3, 0) stores
        /// (2, 3, 0).
        /// </summary>
        private void SetCoords(SolidWorks.Interop.sldworks.SketchPoint coords, Point value)
        {
            int count = ToSketchSegment().GetSketch().SwSketch.GetSketchBlockInstanceCount();
            ISketchBlockInstance blockInstance = ToSketchSegment().GetSketch().SwSketch.IGetSketchBlockInstances(count);
            // The inverse is rebuilt on every call from the current block transform and is not
            // cached.
            if (blockInstance != null) value = value.Transform(MathInterop.ToMatrix(blockInstance.BlockToSketchTransform).Invert());
            coords.SetCoords(value.X, value.Y, value.Z);
        }

        /// <summary>
        /// Writes center, apex, start and end in one interop call and returns its success flag;
        /// unlike the property setters, it passes the coordinates through untouched.
        /// </summary>
        public bool SetPoints(Point center, Point apex, Point start, Point end)
        {
            //No Transformation to Solidworks input is required, since this method only applies to topmost level of sketch
            return parabola.SetPoints(center.X, center.Y, center.Z, apex.X, apex.Y, apex.Z, start.X, start.Y, start.Z, end.X, end.Y, end.Z);
        }

    }
}
