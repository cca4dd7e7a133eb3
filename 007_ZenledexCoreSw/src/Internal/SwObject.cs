/*
 * Turns a raw host API object into the matching typed wrapper. GetObject switches on the object's
 * runtime type, and entities are first swapped for their safe form, then sent to GetFeature,
 * GetFace or GetEdge. GetFace and GetEdge choose by geometry kind, and GetFeature chooses by the
 * feature's type name. ThrowUnsupported decides whether an unmatched object throws
 * NotSupportedException or falls back: to null for unknown objects and faces, and to
 * UnsupportedEdge or UnsupportedFeature for edges and features. A null result from a host call
 * becomes a CadCallException naming that member, and COM ExternalExceptions from the entity paths
 * are rethrown as CadInteropException.
 */
using System;
using System.Runtime.InteropServices;
using Zenledex.Core.Exceptions;
using Zenledex.Core.Sw.Resources;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Sw.Internal
{
    // The host's types, not this part's classes of the same names.
    using Curve = SolidWorks.Interop.sldworks.Curve;
    using Edge = SolidWorks.Interop.sldworks.Edge;
    using Feature = SolidWorks.Interop.sldworks.Feature;

    internal class SwObject
    {
        private readonly object apiObject;
        /// <summary>
        /// Model passed to every wrapper this class builds except Dimension, which takes only the
        /// host object.
        /// </summary>
        private readonly ModelDoc context;

        internal SwObject(object apiObject, ModelDoc context) {
            this.apiObject = apiObject ?? throw new ArgumentNullException(nameof(apiObject));
            this.context = context ?? throw new ArgumentNullException(nameof(context));
        }

        /// <summary>
        /// Used where the fallback is null: unknown top-level types, entities that are not
        /// features, faces or edges, and faces of an unlisted surface kind.
        /// </summary>
        private object HandleUnsupported() {
            if (ThrowUnsupported)
                throw new NotSupportedException(InternalStrings.UnsupportedSwType);

            return null;
        }

        /// <summary>
        /// Defaults to false, so unsupported input gives null or a fallback wrapper unless a caller
        /// sets it.
        /// </summary>
        internal bool ThrowUnsupported { get; set; }

        /// <summary>
        /// Gets a managed object from an unmanaged object.
        /// </summary>
        /// <returns>An Api object.</returns>
		internal object GetObject() {
            switch (apiObject) {
                case Entity apiEntity:
                    try {
                        // A non-safe entity is replaced by its safe form before any type test, and
                        // a null safe entity throws instead of falling to the default case.
                        var entity = apiEntity.IsSafe ? apiEntity : apiEntity.GetSafeEntity();
                        if (entity == null)
                            throw new CadCallException(apiEntity.GetFullMemberName("GetSafeEntity"));

                        switch (entity) {
                            case Feature feature:
                                return GetFeature(feature);

                            case Face2 face:
                                return GetFace(face);

                            case Edge edge:
                                return GetEdge(edge);

                            default:
                                return HandleUnsupported();
                        }
                    }
                    catch (ExternalException exc) {
                        throw new CadInteropException(exc);
                    }

                // These non-entity cases lie outside the try block, so an ExternalException thrown
                // while building them is not rewrapped.
                case Component2 apiObject:
                    return new Component(apiObject, context);

                case SolidWorks.Interop.sldworks.Dimension apiObject:
                    return new Dimension(apiObject);

                case SolidWorks.Interop.sldworks.SketchArc apiObject:
                    return new SketchArc(apiObject, context);

                case SolidWorks.Interop.sldworks.SketchContour apiObject:
                    return new SketchContour(apiObject, context);

                case SolidWorks.Interop.sldworks.SketchLine apiObject:
                    return new SketchLine(apiObject, context);

                case SolidWorks.Interop.sldworks.SketchPoint apiObject:
                    return new SketchPoint(apiObject, context);

                default:
                    return HandleUnsupported();
            }
        }

        private object GetEdge(Edge apiEdge) {
            try {
                // The edge's curve decides the wrapper, so a null curve is reported as a failed
                // GetCurve call.
                Curve curve = apiEdge.GetCurve();
                if (curve == null)
                    throw new CadCallException(apiEdge.GetFullMemberName("GetCurve"));

                // Tests run circle, ellipse, line and the first match wins; an edge matching none
                // yields UnsupportedEdge rather than null.
                if (curve.IsCircle())
                    return new ArcEdge(apiEdge, context);
                if (curve.IsEllipse())
                    return new EllipseEdge(apiEdge, context);
                if (curve.IsLine())
                    return new LineEdge(apiEdge, context);

                if (ThrowUnsupported)
                    throw new NotSupportedException(InternalStrings.UnsupportedSwType);

                return new UnsupportedEdge(apiEdge, context);
            }
            catch (ExternalException exc) {
                throw new CadInteropException(exc);
            }
        }

        private object GetFace(Face2 apiFace) {
            try {
                Surface surface = apiFace.GetSurface();
                if (surface == null)
                    throw new CadCallException(apiFace.GetFullMemberName("GetSurface"));

                // Plane, cone, cylinder, sphere and torus are tried in that order; any other
                // surface goes through HandleUnsupported and yields null when ThrowUnsupported is
                // false.
                if (surface.IsPlane())
                    return new PlaneFace(apiFace, context);
                if (surface.IsCone())
                    return new ConeFace(apiFace, context);
                if (surface.IsCylinder())
                    return new CylinderFace(apiFace, context);
                if (surface.IsSphere())
                    return new SphereFace(apiFace, context);
                if (surface.IsTorus())
                    return new TorusFace(apiFace, context);

                return HandleUnsupported();
            }
            catch (ExternalException exc) {
                throw new CadInteropException(exc);
            }
        }

        private object GetFeature(Feature apiFeature) {
            // Throws when GetSpecificFeature2 returned null, naming that member in the exception.
            void ThrowSpecificFeature(object t) {
                if (t == null)
                    throw new CadCallException(apiFeature.GetFullMemberName("GetSpecificFeature2"));
            }

            try {
                var type = apiFeature.GetTypeName2();
                if (type == null)
                    throw new CadCallException(apiFeature.GetFullMemberName("GetTypeName2"));

                // When GetTypeName2 reports "ICE", the name from GetTypeName replaces it and
                // drives the switch below.
                if (type == "ICE") {
                    type = apiFeature.GetTypeName();
                    if (type == null)
                        throw new CadCallException(apiFeature.GetFullMemberName("GetTypeName"));
                }

                // RefAxis, FtrFolder, RefPlane, RefPoint and the two profile names wrap the
                // specific feature object; Attribute, Cut, SheetMetal and RevCut wrap the feature
                // itself. For example, both "ProfileFeature" and "3DProfileFeature" produce a
                // Sketch.
                switch (type) {
                    case "Attribute":
                        return new Attribute(apiFeature, context);

                    case "RefAxis":
                        SolidWorks.Interop.sldworks.RefAxis apiAxis = apiFeature.GetSpecificFeature2();
                        ThrowSpecificFeature(apiAxis);
                        return new RefAxis(apiAxis, context);

                    case "Cut":
                        return new ExtrudeCut(apiFeature, context);

                    case "SheetMetal":
                        return new SheetMetal(apiFeature, context);

                    case "FtrFolder":
                        SolidWorks.Interop.sldworks.FeatureFolder apiFolder = apiFeature.GetSpecificFeature2();
                        ThrowSpecificFeature(apiFolder);
                        return new FeatureFolder(apiFolder, context);

                    case "RefPlane":
                        SolidWorks.Interop.sldworks.RefPlane apiPlane = apiFeature.GetSpecificFeature2();
                        ThrowSpecificFeature(apiPlane);
                        return new RefPlane(apiPlane, context);

                    case "RefPoint":
                        SolidWorks.Interop.sldworks.RefPoint apiPoint = apiFeature.GetSpecificFeature2();
                        ThrowSpecificFeature(apiPoint);
                        return new RefPoint(apiPoint, context);

                    case "ProfileFeature":
                    case "3DProfileFeature":
                        SolidWorks.Interop.sldworks.Sketch apiSketch = apiFeature.GetSpecificFeature2();
                        ThrowSpecificFeature(apiSketch);
                        return new Sketch(apiSketch, context);

                    case "RevCut":
                        return new RevolveCut(apiFeature, context);

                    default:
                        // An unlisted type name yields UnsupportedFeature, so callers still get a
                        // wrapper for every feature unless ThrowUnsupported is set.
                        if (ThrowUnsupported)
                            throw new NotSupportedException(InternalStrings.UnsupportedSwType);

                        return new UnsupportedFeature(apiFeature, context);
                }
            }
            catch (ExternalException exc) {
                throw new CadInteropException(exc);
            }
        }
    }
}
