/*
 * Wraps a SolidWorks reference point as a Feature, giving its position and letting it be hidden or
 * shown. GetLocalPoint reads the point from the API object, and GetPoint moves it into the
 * top-level frame using the owning component's transform. Hide and Show select the point in its
 * document and then blank or unblank the selected reference geometry.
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
    /// Represents a CAD reference point
    /// </summary>
    public class RefPoint : Feature, IPoint
    {
        #region Properties

        internal SwApi.RefPoint ApiPoint { get; }

        #endregion

        #region Constructor

        internal RefPoint(SwApi.RefPoint apiPoint, ModelDoc context) : base(apiPoint as SwApi.Feature, context, ObjectType.RefPoint)
        {
            ApiPoint = apiPoint ?? throw new ArgumentNullException(nameof(apiPoint));
        }

        #endregion

        #region Methods

        public Point GetLocalPoint()
        {
            try
            {
                // A null MathPoint is reported as a failed GetRefPoint call; SwPoint converts the
                // COM point into a Point.
                SwApi.MathPoint ptH = ApiPoint.GetRefPoint() ?? throw new CadCallException(Functions.GetFullMemberName(ApiPoint, nameof(ApiPoint.GetRefPoint)));
                SwPoint mathP = new SwPoint(ptH);
                return mathP.Point;
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public Point GetPoint()
        {
            IComponent comp = GetComponent();
            // The identity is used when the point has no component or sits in the root, so the
            // result then equals GetLocalPoint.
            Matrix matTrans = comp != null && !comp.IsRoot() ? comp.GetTransform() : Matrix.Identity;
            return GetLocalPoint().Transform(matTrans);
        }

        public void Hide()
        {
            // The blank command acts on the document's selection, so this point is selected first,
            // outside the try.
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

        #endregion
    }
}
