/*
 * Wraps a SolidWorks sketch point: it reads its raw coordinates, finds its owning sketch, and
 * converts the coordinates through the sketch and component transforms. It also selects the point
 * with a mark, deletes it, and finds its counterpart in an assembly component. GetPoint builds on
 * GetSketch and GetLocalPoint, and Delete depends on Select, because deletion acts on whatever is
 * currently selected. COM ExternalExceptions are rethrown as CadInteropException, and false or
 * null API results become CadCallException.
 */
using System;
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;
using Zenledex.Core.Sw.Internal;

namespace Zenledex.Core.Sw
{
    /// <inheritdoc cref="ISketchPoint" />
    public class SketchPoint : ModelObject, ISketchPoint
    {
        /// <summary>
        /// Gets the corresponding API object.
        /// </summary>
        internal SolidWorks.Interop.sldworks.SketchPoint ApiSketchPoint { get; }

        /// <exception cref="ArgumentNullException"><paramref name="apiSketchPoint"/> is <see langword="null" />.</exception>
        internal SketchPoint(SolidWorks.Interop.sldworks.SketchPoint apiSketchPoint, ModelDoc context) 
            : base(apiSketchPoint, context, Enums.ObjectType.Point)
        {
            ApiSketchPoint = apiSketchPoint ?? throw new ArgumentNullException(nameof(apiSketchPoint));
        }

        /// <inheritdoc />
        /// <exception cref="CadInteropException">A COM exception occurred.</exception>
        public Point GetLocalPoint()
        {
            try
            {
                // X, Y and Z are read as three separate property calls. These are the sketch's own
                // coordinates, which GetPoint then transforms.
                return new(ApiSketchPoint.X, ApiSketchPoint.Y, ApiSketchPoint.Z);
            }
            catch (System.Runtime.InteropServices.ExternalException e)
            {
                throw new CadInteropException(e);
            }
        }

        /// <inheritdoc />
        /// <exception cref="CadCallException">An error occurred while calling the CAD application.</exception>
        /// <exception cref="CadInteropException">A COM exception occurred.</exception>
        public Point GetPoint()
        {
            // The cast holds because GetSketch below always builds a Sketch or throws.
            var sketch = (Sketch)GetSketch();

            // Inverting the model-to-sketch transform gives sketch-to-model, which carries the
            // local point into model space.
            var sketchTransform = sketch.GetModelToSketchTransform().Invert();

            var component = sketch.GetComponent();
            // With no component, or with the root component, the identity matrix leaves the
            // model-space point unchanged. For example, a point at (1, 2, 0) in a sketch whose
            // transform is identity comes back as (1, 2, 0).
            var componentTransform =
                component is not null && !component.IsRoot()
                    ? component.GetTransform()
                    : Matrix.Identity;

            // Order matters: the sketch-to-model step runs first, then the component transform, so
            // the component placement is applied to model-space coordinates rather than sketch
            // coordinates.
            return GetLocalPoint()
                .Transform(sketchTransform)
                .Transform(componentTransform);
        }

        /// <inheritdoc />
        /// <exception cref="CadCallException">An error occurred while calling the CAD application.</exception>
        /// <exception cref="CadInteropException">A COM exception occurred.</exception>
        public ISketch GetSketch()
        {
            try
            {
                var apiObject = ApiSketchPoint.GetSketch();

                // A null sketch from the API is reported as a failed call rather than returned.
                return apiObject is null
                    ? throw new CadCallException(Functions.GetFullMemberName(ApiSketchPoint, nameof(ApiSketchPoint.GetSketch)))
                    : new Sketch(apiObject, Context);
            }
            catch (System.Runtime.InteropServices.ExternalException e)
            {
                throw new CadInteropException(e);
            }
        }

        /// <summary>
        /// Deletes the point: it is selected alone and the selection is deleted.
        /// </summary>
        public void Delete()
        {
            // Append false clears any other selection, so DeleteSelection2 removes only this
            // point. Mark 0 passes the power-of-two check, and Select throws on failure, so the
            // deletion below is not reached.
            Select(0, false);
            try
            {
                var extension = Context.GetExtension();
                // A false result from DeleteSelection2 becomes a CadCallException naming that
                // method.
                if (!extension.DeleteSelection2(0))
                {
                    throw new CadCallException(Functions.GetFullMemberName(extension, nameof(extension.DeleteSelection2)));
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
            // Same rule as the other Select overrides: only 0 or a power of two gets through, for
            // example 2, but not 3.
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

                // The point is selected through Select4 with the select data that carries the
                // mark.
                if (!ApiSketchPoint.Select4(append, sd))
                {
                    throw new CadCallException(Functions.GetFullMemberName(ApiSketchPoint, nameof(ApiSketchPoint.Select4)));
                }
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
            var cp = (Component)component;

            try
            {
                // Returns null when the component has no counterpart; a point that is found is
                // wrapped using the component's context.
                SolidWorks.Interop.sldworks.SketchPoint apiPoint = cp.ApiComponent.GetCorresponding(ApiSketchPoint);

                return apiPoint is null
                    ? null
                    : (IModelObject)new SwObject(apiPoint, cp.Context) { ThrowUnsupported = true }.GetObject();
            }
            catch (System.Runtime.InteropServices.ExternalException e)
            {
                throw new CadInteropException(e);
            }
        }
    }
}
