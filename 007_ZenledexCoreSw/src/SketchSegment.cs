/*
 * Base for wrapped sketch segments: subclasses such as SketchLine supply the endpoint methods.
 * This class holds the API segment and implements the operations shared by every subclass: finding
 * the owning sketch, selecting with a mark, deleting, reporting the construction-geometry flag and
 * finding the counterpart in an assembly component. Delete relies on Select replacing the current
 * selection before DeleteSelection2 runs. COM failures become CadInteropException, and false or
 * null API results become CadCallException.
 */
using System;
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;
using Zenledex.Core.Sw.Internal;

namespace Zenledex.Core.Sw
{
    /// <inheritdoc cref="ISketchSegment" />
    public abstract class SketchSegment : ModelObject, ISketchSegment
    {
        /// <inheritdoc />
        public abstract (Point, Point) GetLocalPoints();

        /// <inheritdoc />
        public abstract (Point, Point) GetPoints();

        /// <summary>
        /// Used for every call that all segment types share; subclasses keep their own typed
        /// reference to the same object.
        /// </summary>
        internal SolidWorks.Interop.sldworks.SketchSegment ApiSketchSegment { get; }

        /// <exception cref="ArgumentNullException"><paramref name="apiSketchSegment"/> is <see langword="null" />.</exception>
        protected SketchSegment(SolidWorks.Interop.sldworks.SketchSegment apiSketchSegment, ModelDoc context, Enums.ObjectType type) :
            base(apiSketchSegment, context, type)
        {
            ApiSketchSegment = apiSketchSegment ?? throw new ArgumentNullException(nameof(apiSketchSegment));
        }

        /// <inheritdoc />
        /// <exception cref="CadCallException">An error occurred while calling the CAD application.</exception>
        /// <exception cref="CadInteropException">A COM exception occurred.</exception>
        public ISketch GetSketch()
        {
            try
            {
                var sketch = ApiSketchSegment.GetSketch();

                // A null sketch is treated as a failed call and raises CadCallException instead of
                // returning null.
                return sketch is null
                    ? throw new CadCallException(Functions.GetFullMemberName(ApiSketchSegment, nameof(ApiSketchSegment.GetSketch)))
                    : new Sketch(sketch, Context);
            }
            catch (System.Runtime.InteropServices.ExternalException e)
            {
                throw new CadInteropException(e);
            }
        }

        /// <inheritdoc />
        public void Delete()
        {
            // Mark 1 is used here, while SketchPoint.Delete passes 0; both pass the power-of-two
            // check. Append false ensures that the deletion removes only this segment. Select sits
            // outside the try but wraps its own COM errors.
            Select(1, false);

            var ext = Context.GetExtension();
            try
            {
                // DeleteSelection2 acts on the current selection, so it must follow Select. A
                // false result becomes a CadCallException.
                if (!ext.DeleteSelection2(0))
                {
                    throw new CadCallException(Functions.GetFullMemberName(ext, nameof(ext.DeleteSelection2)));
                }
            }
            catch (System.Runtime.InteropServices.ExternalException e)
            {
                throw new CadInteropException(e);
            }
        }

        /// <inheritdoc />
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="mark"/> is not a power of 2.</exception>
        /// <exception cref="CadCallException">An error occurred while calling the CAD application.</exception>
        /// <exception cref="CadInteropException">A COM exception occurred.</exception>
        public override void Select(int mark, bool append)
        {
            // Example: mark 8 gives 8 & 7 = 0 and is accepted, while mark 3 gives 3 & 2 = 2 and
            // throws.
            if ((mark & (mark - 1)) != 0)
            {
                throw new ArgumentOutOfRangeException(nameof(mark));
            }

            var sm = Context.GetSelectionManager();

            try
            {
                var sd = sm.CreateSelectData();
                if (sd == null)
                {
                    throw new CadCallException(Functions.GetFullMemberName(sm, nameof(sm.CreateSelectData)));
                }
                sd.Mark = mark;

                // Segments are selected through Select4, with the mark set on the select data just
                // above.
                if (!ApiSketchSegment.Select4(append, sd))
                {
                    throw new CadCallException(Functions.GetFullMemberName(ApiSketchSegment, nameof(ApiSketchSegment.Select4)));
                }
            }
            catch (System.Runtime.InteropServices.ExternalException e)
            {
                throw new CadInteropException(e);
            }
        }

        /// <inheritdoc />
        /// <exception cref="CadInteropException">A COM exception occurred.</exception>
        public bool IsAuxiliaryGeo()
        {
            try
            {
                // Returns the segment's ConstructionGeometry flag as is, with no conversion.
                return ApiSketchSegment.ConstructionGeometry;
            }
            catch (System.Runtime.InteropServices.ExternalException e)
            {
                throw new CadInteropException(e);
            }
        }

        /// <inheritdoc />
        /// <exception cref="ArgumentNullException"><paramref name="component"/> is <see langword="null" />.</exception>
        /// <exception cref="CadInteropException">A COM exception occurred.</exception>
        public override IModelObject? GetAssemblyObject(IComponent component)
        {
            if (component is null)
            {
                throw new ArgumentNullException(nameof(component));
            }
            // Non-Component implementations fail this cast with InvalidCastException, outside the
            // try.
            var cp = (Component)component;

            try
            {
                SolidWorks.Interop.sldworks.SketchSegment apiSegment = cp.ApiComponent.GetCorresponding(ApiSketchSegment);

                // Null means the component holds no counterpart. A match is resolved through
                // SwObject with the component's context rather than this document's.
                return apiSegment is null
                    ? null
                    : (IModelObject)new SwObject(apiSegment, cp.Context) { ThrowUnsupported = true }.GetObject();
            }
            catch (System.Runtime.InteropServices.ExternalException e)
            {
                throw new CadInteropException(e);
            }
        }
    }
}
