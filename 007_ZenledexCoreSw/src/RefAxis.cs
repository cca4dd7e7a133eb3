/*
 * Wraps a SolidWorks reference axis feature and keeps the typed axis object alongside the base
 * Feature wrapper. Hide and Show first make this axis the only selection, then blank or unblank
 * the selected reference geometry on the document. GetLocalPoints reads the two points that define
 * the axis in its own coordinates, and GetPoints moves them with the owning component's transform.
 * COM ExternalExceptions from the API calls are rethrown as CadInteropException.
 */
using System;
using System.Collections.Generic;

using Zenledex.Core.Enums;
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;
using Zenledex.Core.Sw.Internal;


using Point = Zenledex.Core.Numerics.Point;

namespace Zenledex.Core.Sw
{
   public class RefAxis : Feature, IAxis
   {
      internal SolidWorks.Interop.sldworks.RefAxis ApiRefAxis { get; }

      /// <summary>
      /// The same object is handed to the base as a Feature and kept here for axis-specific calls;
      /// a null argument is rejected only after the base constructor has run.
      /// </summary>
      internal RefAxis(SolidWorks.Interop.sldworks.RefAxis apiRefAxis, ModelDoc context) : base(apiRefAxis as SolidWorks.Interop.sldworks.Feature, context, ObjectType.RefAxis)
      {
         ApiRefAxis = apiRefAxis ?? throw new ArgumentNullException(nameof(apiRefAxis));
      }

      public void Hide()
      {
         // BlankRefGeom acts on the current selection, so the axis is selected alone first (mark
         // 1, replacing any previous selection); this Select call sits outside the try, so its
         // failures are not rewrapped.
         Context.Select(new HashSet<INamedObject>() { this }, 1, false);

         try
         {
            Context.ApiModelDoc.BlankRefGeom();
         }
         catch (System.Runtime.InteropServices.ExternalException externalException)
         {
            var cadInteropException = new CadInteropException(externalException);
            throw cadInteropException;
         }
      }

      public void Show()
      {
         Context.Select(new HashSet<INamedObject>() { this }, 1, false);

         try
         {
            Context.ApiModelDoc.UnBlankRefGeom();
         }
         catch (System.Runtime.InteropServices.ExternalException externalException)
         {
            var cadInteropException = new CadInteropException(externalException);
            throw cadInteropException;
         }
      }

      public ValueTuple<Point, Point> GetLocalPoints()
      {
         try
         {
            double[]? axisParams = ApiRefAxis.GetRefAxisParams();

            // Exactly six values are required: the first three form one point and the last three
            // the other, and any other length counts as a failed call.
            if (axisParams == null || axisParams.Length != 6)
            {
               throw new CadCallException(Internal.Functions.GetFullMemberName(ApiRefAxis, nameof(ApiRefAxis.GetRefAxisParams)));
            }

            return (new Point(axisParams[0], axisParams[1], axisParams[2]), new Point(axisParams[3], axisParams[4], axisParams[5]));
         }
         catch (System.Runtime.InteropServices.ExternalException externalException)
         {
            var cadInteropException = new CadInteropException(externalException);
            throw cadInteropException;
         }
      }

      public ValueTuple<Point, Point> GetPoints()
      {
         IComponent? comp = GetComponent();
         // With no component or a root component the identity is used, so the result then equals
         // GetLocalPoints.
         Matrix transform = comp != null && !comp.IsRoot() ? comp.GetTransform() : Matrix.Identity;

         (Point p1, Point p2) = GetLocalPoints();

         return (p1.Transform(transform), p2.Transform(transform));
      }
   }
}
