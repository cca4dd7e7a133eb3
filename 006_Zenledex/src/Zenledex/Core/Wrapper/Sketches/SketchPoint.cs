/*
 * Wraps a SolidWorks sketch point, exposing its persistent ID, its position in sketch space, its
 * owning sketch, selection and its relations. Position maps the raw coordinates through the owning
 * sketch's block-to-sketch transform when the sketch returns a block instance, and inverts that
 * mapping on write. Selection has a bool form and a strict form that turns failure into an
 * exception.
 */
using System;
using System.Linq;
using System.Text;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Interfaces;
using Zenledex.Core.ErrorHandling;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Zenledex.Core.Numerics;

namespace Zenledex.Core.Wrapper.Sketches
{
    /// <summary>
    /// Wrapper class for <see cref="SolidWorks.Interop.sldworks.SketchPoint"/>
    /// </summary>
    public sealed class SketchPoint
        : IWrapper, IHasConverter<SketchPoint>, ISelectable
    {
        public SketchPoint() { }

        [Obsolete("Please use wrapper directly")]
        public SolidWorks.Interop.sldworks.SketchPoint Instance => swSketchPoint;

        /// <summary>
        /// The converter sets this raw interop point through IWrapper.Data. It is also exposed
        /// through the obsolete Instance property, so writes made through Instance skip the
        /// Position transform.
        /// </summary>
        internal SolidWorks.Interop.sldworks.SketchPoint swSketchPoint;

        object IWrapper.Data
        {
            get
            {
                return swSketchPoint;
            }
            set
            {
                swSketchPoint = (SolidWorks.Interop.sldworks.SketchPoint)value;
            }
        }

        /// <summary>
        /// Gets external ID of a sketch point. This ID remains persistent over model rebuilds and 
        /// comprises either the sketch point type ID (Fixed ID) for end points or the user-defined ID for interior points
        /// </summary>
        /// <returns></returns>
        public int[] GetID()
        {
            return swSketchPoint.GetID();
        }

        #region Converter
        internal static IConverter<SketchPoint> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.SketchPoint, SketchPoint>();
        IConverter<SketchPoint> IHasConverter<SketchPoint>.GetConverter() => Converter;
        #endregion

        public Point Position {
            get
            {
                // The block instance count is fed to IGetSketchBlockInstances; when that returns
                // null, Position is the raw X, Y, Z.
                int count = swSketchPoint.GetSketch().GetSketchBlockInstanceCount();
                ISketchBlockInstance blockInstance = swSketchPoint.GetSketch().IGetSketchBlockInstances(count);

                if (blockInstance != null)
                {
                   Matrix swTransform = MathInterop.ToMatrix(blockInstance.BlockToSketchTransform);
                   return (new Point(swSketchPoint.X, swSketchPoint.Y, swSketchPoint.Z)).Transform(swTransform);
                }
                else
                {
                    return new Point(swSketchPoint.X, swSketchPoint.Y, swSketchPoint.Z);
                }
            }
            // The setter undoes the getter's block transform, so a value read from Position
            // writes back to the same place.
            set
            {
                int count = swSketchPoint.GetSketch().GetSketchBlockInstanceCount();
                ISketchBlockInstance blockInstance = swSketchPoint.GetSketch().IGetSketchBlockInstances(count);
                if (blockInstance != null) value = value.Transform(MathInterop.ToMatrix(blockInstance.BlockToSketchTransform).Invert());
                swSketchPoint.X = value.X;
                swSketchPoint.Y = value.Y;
                swSketchPoint.Z = value.Z;
            }
        }

        public Sketch GetSketch()
        {
            return Sketch.Converter.Convert(swSketchPoint.GetSketch());
        }

        public bool Select(bool append, SelectData selectData)
        {
            // Forwards the selection settings held by selectData and returns whether the selection
            // succeeded.
            return swSketchPoint.Select4(append, selectData.selectData);
        }

        public void SelectStrict(bool append, SelectData selectData)
        {
            // Turns a false result from Select into a SolidworksException, so callers that need
            // the point selected do not have to check the result themselves.
            if (!Select(append, selectData))
                throw new SolidworksException("Could not select sketch point");
        }

        public SketchRelation[] GetRelations()
        {
            // A null relation array from the interop call becomes an empty one, so a point with no
            // relations yields an empty array; each element is converted to SketchRelation.
            return ((object[])(swSketchPoint.GetRelations() ?? new object[0])).Select(o => SwConverter.Convert<SketchRelation>(o)).ToArray();
        }

    }
}
