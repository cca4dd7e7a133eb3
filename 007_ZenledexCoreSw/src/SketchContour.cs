/*
 * Wraps a SolidWorks sketch contour as a model object: it reports whether the contour is closed,
 * lists its segments as wrapped SketchSegment objects, selects it with a selection mark, and finds
 * the matching object inside an assembly component. Calls on the API objects run inside try blocks
 * that rethrow a COM ExternalException as CadInteropException. API calls that answer false or null
 * where a result is required raise CadCallException instead.
 */
using System;
using System.Linq;
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;
using Zenledex.Core.Sw.Internal;

namespace Zenledex.Core.Sw
{
    /// <inheritdoc cref="ISketchContour" />
    public class SketchContour : ModelObject, ISketchContour
    {
        /// <summary>
        /// Gets the corresponding API object.
        /// </summary>
        internal SolidWorks.Interop.sldworks.SketchContour ApiSketchContour { get; }

        /// <exception cref="ArgumentNullException"><paramref name="apiSketchContour"/> is <see langword="null" />.</exception>
        internal SketchContour(SolidWorks.Interop.sldworks.SketchContour apiSketchContour, ModelDoc context) :
            base(apiSketchContour, context, Enums.ObjectType.Contour)
        {
            // The null check guarantees that ApiSketchContour is never null for the other members,
            // which call it without checking.
            ApiSketchContour = apiSketchContour ?? throw new ArgumentNullException(nameof(apiSketchContour));
        }

        /// <inheritdoc />
        /// <exception cref="CadInteropException">A COM exception occurred.</exception>
        public bool IsClosed()
        {
            try
            {
                return ApiSketchContour.IsClosed();
            }
            catch (System.Runtime.InteropServices.ExternalException e)
            {
                throw new CadInteropException(e);
            }
        }

        /// <inheritdoc />
        /// <exception cref="CadInteropException">A COM exception occurred.</exception>
        public ISketchSegment[] GetSketchSegments()
        {
            try
            {
                // A null array from the API is treated as a contour with no segments, so the
                // method returns an empty array rather than failing.
                object[] segments = ApiSketchContour.GetSketchSegments() ?? Array.Empty<object>();

                // Each raw COM object is resolved through SwObject with this contour's document
                // context and the result is cast to SketchSegment. An object that resolves to
                // another type raises InvalidCastException, which the catch below does not
                // convert.
                return segments
                    .Select(o => new SwObject(o, Context) { ThrowUnsupported = true })
                    .Select(o => o.GetObject())
                    .Select(o => (SketchSegment)o)
                    .ToArray();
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
            // Power-of-two test: mark 4 gives 4 & 3 = 0 and passes, while mark 6 gives 6 & 5 = 4
            // and is rejected; 0 also passes, since 0 & -1 = 0.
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
                // The mark travels in the select data, so it must be set before Select2 is called.
                sd.Mark = mark;

                if (!ApiSketchContour.Select2(append, sd))
                {
                    throw new CadCallException(Functions.GetFullMemberName(ApiSketchContour, nameof(ApiSketchContour.Select2)));
                }
            }
            catch (System.Runtime.InteropServices.ExternalException e)
            {
                throw new CadInteropException(e);
            }
        }

        /// <inheritdoc />
        /// <exception cref="CadInteropException">A COM exception occurred.</exception>
        public override IModelObject? GetAssemblyObject(IComponent component)
        {
            if (component is null)
            {
                throw new ArgumentNullException(nameof(component));
            }
            // A component from any other IComponent implementation fails this cast with
            // InvalidCastException, outside the try.
            var cp = (Component)component;

            try
            {
                SolidWorks.Interop.sldworks.SketchContour apiContour = cp.ApiComponent.GetCorresponding(ApiSketchContour);

                // A component with no corresponding contour yields null. Otherwise the result is
                // wrapped with the component's context, not this document's.
                return apiContour == null
                    ? null
                    : (IModelObject)new SwObject(apiContour, cp.Context) { ThrowUnsupported = true }.GetObject();
            }
            catch (System.Runtime.InteropServices.ExternalException e)
            {
                throw new CadInteropException(e);
            }
        }
    }
}
