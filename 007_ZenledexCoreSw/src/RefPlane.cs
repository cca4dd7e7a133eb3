/*
 * Wraps a SolidWorks reference plane as a Feature that can open a new sketch on the plane, hide or
 * show it, and report its origin and normal. Sketch creation and visibility both work through the
 * owning document's selection. Each of those calls first selects this plane and then issues a
 * document-level command that acts on the selection. GetCoords builds on GetLocalCoords, moving
 * the plane's own frame into the top-level frame when the plane belongs to a sub-component.
 */
using Zenledex.Core.Enums;
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;
using Zenledex.Core.Sw.Internal;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SwApi = SolidWorks.Interop.sldworks;

namespace Zenledex.Core.Sw
{
    /// <summary>
    /// Represents a CAD reference plane
    /// </summary>
    public class RefPlane : Feature, IPlane
    {
        #region Properties

        internal SwApi.RefPlane ApiPlane { get; }

        #endregion

        #region Constructor

        internal RefPlane(SwApi.RefPlane apiPlane, ModelDoc context) : base(apiPlane as SwApi.Feature, context, ObjectType.RefPlane)
        {
            ApiPlane = apiPlane ?? throw new ArgumentNullException(nameof(apiPlane));
        }

        #endregion

        #region Methods

        public ISketch AddAndActivateSketch()
        {
            // Sketching goes through the document's sketch manager, so the owning document must be
            // the active one; the exception carries both titles, and the active one may be null.
            if (!Context.IsActive())
            { throw new ModelContextException(Context.GetTitle(), Context.Instance.GetActiveModel()?.GetTitle()); }

            // Clearing first leaves the plane as the only selection, so InsertSketch(false) places
            // the new sketch on it.
            Context.ClearSelections();
            Select(1, false);

            SwApi.SketchManager skMgr = Context.GetSketchManager();

            try
            {
                skMgr.InsertSketch(false);

                SwApi.Sketch swSketch = skMgr.ActiveSketch;

                // InsertSketch returns nothing to check, so success is judged by whether an active
                // sketch exists afterwards.
                if (swSketch == null)
                {
                    throw new CadCallException("ActiveSketch", "The new sketch could not be created or retrieved.");
                }

                return new Sketch(swSketch, Context);
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public void Hide()
        {
            // Selection runs outside the try, so its failures are not turned into
            // CadInteropException.
            Context.Select(new HashSet<INamedObject> { this }, 1, false);

            try
            {
                Context.ApiModelDoc.BlankRefGeom();
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public void Show()
        {
            Context.Select(new HashSet<INamedObject> { this }, 1, false);

            try
            {
                Context.ApiModelDoc.UnBlankRefGeom();
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public ValueTuple<Point, Vector> GetLocalCoords()
        {
            try
            {
                // The plane's transform holds its frame; the frame's origin is taken as the
                // plane's point and its Z axis as the normal.
                SwApi.MathTransform matH = ApiPlane.Transform ?? throw new CadCallException(Functions.GetFullMemberName(ApiPlane, nameof(ApiPlane.Transform)));
                SwMatrix matS = new SwMatrix(matH);
                CoordinateSystem cas = matS.Matrix.GetCoordinateSystem();

                return (cas.Origin, cas.ZAxis);
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public ValueTuple<Point, Vector> GetCoords()
        {
            IComponent comp = GetComponent();
            // Only a non-root component contributes a transform; when GetComponent gives null or
            // the root, the identity is used and the result equals GetLocalCoords.
            Matrix matTrans = comp != null && !comp.IsRoot() ? comp.GetTransform() : Matrix.Identity;
            var (origin, normal) = GetLocalCoords();

            return (origin.Transform(matTrans), normal.Transform(matTrans));
        }

        #endregion
    }
}
