/*
 * Wraps a planar SolidWorks face. The constructor rejects surfaces that are not planes. The
 * methods read the plane's normal and root point and move both out of component-local coordinates
 * with the owning component's transform; GetPlaneEval combines the two results.
 * AddAndActivateSketch selects the face and opens a new sketch on it. COM ExternalExceptions from
 * the API calls are rethrown as CadInteropException.
 */
using System;

using Zenledex.Core.Enums;
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;
using Zenledex.Core.Params;
using Zenledex.Core.Sw.Internal;


using Point = Zenledex.Core.Numerics.Point;
using Vector = Zenledex.Core.Numerics.Vector;

namespace Zenledex.Core.Sw
{
   public class PlaneFace : Face, IPlaneFace
   {
      /// <summary>
      /// The planarity check runs only after the base constructor has finished. The
      /// ArgumentException for a non-planar face is not an ExternalException, so it passes through
      /// the catch unchanged.
      /// </summary>
      internal PlaneFace(SolidWorks.Interop.sldworks.Face2 apiFace, ModelDoc context) : base(apiFace, context, ObjectType.PlaneFace)
      {
         try
         {
            if (!ApiSurface.IsPlane())
            {
               throw new ArgumentException("The face is not planar.");
            }
         }
         catch (System.Runtime.InteropServices.ExternalException externalException)
         {
            var cadInteropException = new CadInteropException(externalException);
            throw cadInteropException;
         }
      }

      public ISketch AddAndActivateSketch()
      {
         // Selection and sketch insertion only work on the active document, so calling this on an
         // inactive one fails here. The exception carries both this document's title and the
         // active one's, which is null when no model is active.
         if (!Context.IsActive())
         {
            throw new ModelContextException(Context.GetTitle(), Context.Instance.GetActiveModel()?.GetTitle());
         }

         // Clearing first and then selecting only this face (mark 1, no append) leaves it as the
         // sole selection, which InsertSketch then uses as the sketch plane.
         Context.ClearSelections();
         Select(1, append: false);

         SolidWorks.Interop.sldworks.SketchManager sketchManager = Context.GetSketchManager();
         try
         {
            sketchManager.InsertSketch(false);

            SolidWorks.Interop.sldworks.Sketch? activeSketch = sketchManager.ActiveSketch;

            // A null ActiveSketch right after insertion means no sketch was opened.
            if (activeSketch == null)
            {
               throw new CadCallException(Internal.Functions.GetFullMemberName(sketchManager, nameof(sketchManager.ActiveSketch)), "The new sketch could not be created or retrieved.");
            }

            return new Sketch(activeSketch, Context);
         }
         catch (System.Runtime.InteropServices.ExternalException externalException)
         {
            var cadInteropException = new CadInteropException(externalException);
            throw cadInteropException;
         }
      }

      public Vector GetNormal()
      {
         IComponent? comp = GetComponent();
         // A face inside a non-root component comes back in that component's coordinates, so it is
         // transformed; with the identity, values for a root or part-level face pass through
         // unchanged.
         Matrix transform = comp != null && !comp.IsRoot() ? comp.GetTransform() : Matrix.Identity;

         try
         {
            double[]? normalDoubleArray = ApiFace.Normal;

            // Any length other than three components is treated as a failed API call.
            if (normalDoubleArray == null || normalDoubleArray.Length != 3)
            {
               throw new CadCallException(Internal.Functions.GetFullMemberName(ApiFace, nameof(ApiFace.Normal)));
            }

            var normalVector = new Vector(normalDoubleArray[0], normalDoubleArray[1], normalDoubleArray[2]);
            return normalVector.Transform(transform);
         }
         catch (System.Runtime.InteropServices.ExternalException externalException)
         {
            var cadInteropException = new CadInteropException(externalException);
            throw cadInteropException;
         }
      }

      public PlaneFaceEval GetPlaneEval()
      {
         return new PlaneFaceEval(GetRoot(), GetNormal());
      }

      public Point GetRoot()
      {
         IComponent? comp = GetComponent();
         Matrix transform = comp != null && !comp.IsRoot() ? comp.GetTransform() : Matrix.Identity;

         try
         {
            double[]? planeParams = ApiSurface.PlaneParams;

            // Six plane parameters are required; indices 3 to 5 are read as the root point, and
            // the first three are not used here.
            if (planeParams == null || planeParams.Length != 6)
            {
               throw new CadCallException(Internal.Functions.GetFullMemberName(ApiSurface, nameof(ApiSurface.PlaneParams)));
            }

            var point = new Point(planeParams[3], planeParams[4], planeParams[5]);
            return point.Transform(transform);
         }
         catch (System.Runtime.InteropServices.ExternalException externalException)
         {
            var cadInteropException = new CadInteropException(externalException);
            throw cadInteropException;
         }
      }
   }
}
