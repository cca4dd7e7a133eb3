/*
 * Creates sketch lines, points, circles and arcs in the active sketch of a SolidWorks sketch
 * manager, and wraps each new entity in this library's sketch types bound to the owning model
 * document. Each add method first checks its geometry, then maps the input points through
 * GetTransform, which is the identity for local coordinates and otherwise comes from the active
 * sketch and its component. Each create call runs inside a try block that switches AddToDB on,
 * turns a null result into a CadCallException and COM failures into a CadInteropException, and
 * resets AddToDB in finally.
 */
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;
using Zenledex.Core.Sw.Internal;
using System;
using System.Runtime.InteropServices;
using SldSketchManager = SolidWorks.Interop.sldworks.SketchManager;

namespace Zenledex.Core.Sw
{
    /// <summary>
    /// Keeps no sketch state of its own; the active sketch is looked up again on every non-local
    /// add, so a sketch must be open before geometry is added in model coordinates.
    /// </summary>
    public class SketchTools : ISketchTools
    {
        //---Fields
        private readonly ModelDoc context;
        //---Properties
        internal SldSketchManager ApiSketchManager { get; }
        /// <inheritdoc/>
        /// <remarks>Defaults to false.</remarks>
        public bool AuxiliaryGeo { get; set; }
        //---Constructors
        internal SketchTools(SldSketchManager apiSketchManager, ModelDoc context)
        {
            ApiSketchManager = apiSketchManager ?? throw new ArgumentNullException(nameof(apiSketchManager));
            this.context = context ?? throw new ArgumentNullException(nameof(context));
        }
        /// <summary>
        /// Resolves the currently active sketch on each call and throws InvalidOperationException
        /// when none is open; a COM error raised while reading it surfaces as CadInteropException.
        /// </summary>
        private Sketch GetSketch()
        {
            try
            {
                SolidWorks.Interop.sldworks.Sketch apiSketch = ApiSketchManager.ActiveSketch;
                if (apiSketch is null) throw new InvalidOperationException("There is no active sketch.");
                return new Sketch(apiSketch, context);
            }
            catch (ExternalException e) { throw new CadInteropException(e); }
        }
        /// <summary>
        /// With local true, the points are taken as already in sketch coordinates, so no sketch
        /// lookup happens and the active-sketch check is skipped. Otherwise the sketch's
        /// model-to-sketch matrix is combined with the inverse of its component transform, but only
        /// when that component exists and is not the root.
        /// </summary>
        private Matrix GetTransform(bool local)
        {
            if (local) return Matrix.Identity;
            Sketch sketch = GetSketch();
            Matrix modelToSketch = sketch.GetModelToSketchTransform();
            Matrix toRoot = Matrix.Identity;
            IComponent component = sketch.GetComponent();
            if (component != null && !component.IsRoot())
                toRoot = component.GetTransform().Invert();
            return toRoot.Multiply(modelToSketch);
        }
        /// <inheritdoc/>
        public ISketchLine AddLine(Point start, Point end, bool local = false)
        {
            // Points closer than 1e-6 are rejected before any API call: start (0,0,0) with end
            // (0,0,5e-7) gives a length of 5e-7 and throws, while end (0,0,1e-5) passes.
            if (end.Subtract(start).Length() < 1e-6)
                throw new ArgumentException("The points overlap.");

            // The transform is computed outside the try block, so a missing active sketch surfaces
            // as InvalidOperationException rather than through the interop wrapper.
            Matrix transform = GetTransform(local);
            Point apiStart = start.Transform(transform);
            Point apiEnd = end.Transform(transform);
            try
            {
                // Only the create call runs with AddToDB on; it is switched off again before
                // returning, also when the call returns null or throws.
                ApiSketchManager.AddToDB = true;
                SolidWorks.Interop.sldworks.SketchSegment apiLine = ApiSketchManager.CreateLine(apiStart.X, apiStart.Y, apiStart.Z, apiEnd.X, apiEnd.Y, apiEnd.Z);
                if (apiLine is null)
                {
                    // The error message reports the caller's original start and end, not the
                    // transformed coordinates that were sent to the API.
                    string method = Functions.GetFullMemberName(ApiSketchManager, nameof(SldSketchManager.CreateLine));
                    string args = $"Start: {start}, End: {end}";
                    throw new CadCallException(method, args);
                }
                if (AuxiliaryGeo)
                {
                    // Modifying the geometry automatically creates a new sketch that is not added to the tree.
                    // Converting it to a construction geometry add it to the tree as well.
                    ApiSketchManager.CreateConstructionGeometry();
                }
                ApiSketchManager.AddToDB = false;
                return new SketchLine((SolidWorks.Interop.sldworks.SketchLine)apiLine, context);
            }
            catch (ExternalException e) { throw new CadInteropException(e); }
            finally { ApiSketchManager.AddToDB = false; }
        }
        /// <inheritdoc/>
        public ISketchPoint AddPoint(Point point, bool local = false)
        {
            Matrix transform = GetTransform(local);
            Point apiTarget = point.Transform(transform);
            try
            {
                ApiSketchManager.AddToDB = true;
                SolidWorks.Interop.sldworks.SketchPoint apiPoint = ApiSketchManager.CreatePoint(apiTarget.X, apiTarget.Y, apiTarget.Z);
                if (apiPoint is null) throw new CadCallException(nameof(SldSketchManager.CreatePoint), point.ToString());
                ApiSketchManager.AddToDB = false;
                return new SketchPoint(apiPoint, context);
            }
            catch (ExternalException e) { throw new CadInteropException(e); }
            finally { ApiSketchManager.AddToDB = false; }
        }
        /// <inheritdoc/>
        public ISketchArc AddCircle(Point center, double radius, bool local = false)
        {
            // Radii below 1e-6 are rejected. Only the centre goes through the transform; the
            // radius is passed to the API unchanged.
            if (radius < 1e-6)
                throw new ArgumentOutOfRangeException(nameof(radius));

            Matrix transform = GetTransform(local);
            Point apiCenter = center.Transform(transform);
            try
            {
                ApiSketchManager.AddToDB = true;
                SolidWorks.Interop.sldworks.SketchSegment apiArc = ApiSketchManager.CreateCircleByRadius(apiCenter.X, apiCenter.Y, apiCenter.Z, radius);
                if (apiArc is null)
                {
                    string method = nameof(SldSketchManager.CreateCircleByRadius);
                    string args = $"Center = {center}, Radius = {radius.ToString(System.Globalization.CultureInfo.InvariantCulture)}";
                    throw new CadCallException(method, args);
                }
                ApiSketchManager.AddToDB = false;
                return new SketchArc((SolidWorks.Interop.sldworks.SketchArc)apiArc, context);
            }
            catch (ExternalException e) { throw new CadInteropException(e); }
            finally { ApiSketchManager.AddToDB = false; }
        }
        /// <inheritdoc/>
        public ISketchArc Add3DCircle(Point center, double radius, Plane sketchPlane)
        {
            if (radius < 1e-6)
                throw new ArgumentOutOfRangeException(nameof(radius));

            // A full circle is an arc whose start and end coincide, one radius from the centre
            // in a direction lying in the plane.
            Vector normal = sketchPlane.Normal.Normalize();
            // Crossing the unit normal with the X axis gives a direction perpendicular to the
            // normal, so it lies in the plane. When the normal is parallel to X, for example
            // (1,0,0), that product is zero, and the Y axis is used instead.
            Vector inPlane = normal.Cross(Vector.UnitX);
            if (inPlane.Length() < 1e-6)
                inPlane = normal.Cross(Vector.UnitY);
            Point start = center.Translate(inPlane, radius);
            // Start and end are the same point, so AddArc's equal-radii check passes. Local is
            // false, so the centre is read in model coordinates and mapped through the active
            // sketch.
            return AddArc(center, start, start, false);
        }
        /// <inheritdoc/>
        public ISketchArc AddArc(Point center, Point start, Point end, bool clockwise, bool local = false)
        {
            // Both radii are measured from the untransformed points. For example, centre (0,0,0),
            // start (1,0,0) and end (0,1,0) both give 1 and pass, while end (0,2,0) differs by 1
            // and throws.
            double radius = start.Subtract(center).Length();
            if (radius < 1e-6)
                throw new ArgumentException("The arc has a radius of 0.");

            double radius2 = end.Subtract(center).Length();
            if (Math.Abs(radius - radius2) > 1e-6)
                throw new ArgumentException("The start and end points have different radii.");

            Matrix transform = GetTransform(local);
            Point apiCenter = center.Transform(transform);
            Point apiStart = start.Transform(transform);
            Point apiEnd = end.Transform(transform);
            try
            {
                ApiSketchManager.AddToDB = true;
                // The direction argument is -1 for clockwise and 1 for counter-clockwise, cast to
                // short for the API.
                SolidWorks.Interop.sldworks.SketchSegment apiArc = ApiSketchManager.CreateArc(apiCenter.X, apiCenter.Y, apiCenter.Z, apiStart.X, apiStart.Y, apiStart.Z, apiEnd.X, apiEnd.Y, apiEnd.Z, (short)(clockwise ? -1 : 1));
                if (apiArc is null)
                {
                    string method = Functions.GetFullMemberName(ApiSketchManager, nameof(SldSketchManager.CreateArc));
                    string args = $"Center: {center}, Start: {start}, End: {end}";
                    throw new CadCallException(method, args);
                }
                if (AuxiliaryGeo)
                {
                    // Modifying the geometry automatically creates a new sketch that is not added to the tree.
                    // Converting it to a construction geometry add it to the tree as well.
                    ApiSketchManager.CreateConstructionGeometry();
                }
                ApiSketchManager.AddToDB = false;
                return new SketchArc((SolidWorks.Interop.sldworks.SketchArc)apiArc, context);
            }
            catch (ExternalException e) { throw new CadInteropException(e); }
            finally { ApiSketchManager.AddToDB = false; }
        }
    }
}
