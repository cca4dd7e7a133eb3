/*
 * Wraps a SolidWorks sketch arc as a sketch segment and reports its end points, center, radius,
 * normal and rotation direction. Points come in two frames: the local frame through
 * SketchPoint.GetLocalPoint and the other frame through GetPoint. The normal is taken from the API
 * for 3D sketches and is +Z otherwise. It is then passed through the parent sketch's inverted
 * ModelToSketchTransform and the component transform. COM errors become CadInteropException, and
 * null API results become CadCallException.
 */
using SolidWorks.Interop.sldworks;
using System;

using Zenledex.Core.Exceptions;
using Zenledex.Core.Numerics;
using Zenledex.Core.ModelObjects;
using ISketchArc = Zenledex.Core.ModelObjects.ISketchArc;
using Zenledex.Core.Enums;

namespace Zenledex.Core.Sw
{
  public class SketchArc : SketchSegment, ISketchArc
   {
    internal SolidWorks.Interop.sldworks.SketchArc ApiSketchArc { get; }

    internal SketchArc(SolidWorks.Interop.sldworks.SketchArc apiSketchArc, ModelDoc context) : base(apiSketchArc as SolidWorks.Interop.sldworks.SketchSegment, context, ObjectType.SketchArc)
    {
      ApiSketchArc = apiSketchArc ?? throw new ArgumentNullException(nameof(apiSketchArc));
    }
    
    /// <summary>
    /// Returns the start point and then the end point, fetched fresh from the API on every call.
    /// </summary>
    private (SketchPoint, SketchPoint) GetSketchPoints()
    {
      try
      {
        SolidWorks.Interop.sldworks.SketchPoint sketchPt = ApiSketchArc.GetStartPoint2() ??
          throw new CadCallException(Internal.Functions.GetFullMemberName(ApiSketchArc, nameof(ApiSketchArc.GetStartPoint2)));
        SketchPoint pt1 = new(sketchPt, Context);
        SolidWorks.Interop.sldworks.SketchPoint sketchPt1 = ApiSketchArc.GetEndPoint2() ??
          throw new CadCallException(Internal.Functions.GetFullMemberName(ApiSketchArc, nameof(ApiSketchArc.GetEndPoint2)));
        SketchPoint pt2 = new(sketchPt1, Context);
        return (pt1, pt2);
      }
      catch (System.Runtime.InteropServices.ExternalException ex)
      {
        throw new CadInteropException(ex);
      }
    }

    private SketchPoint GetCenterPoint()
    {
      try
      {
        SolidWorks.Interop.sldworks.SketchPoint sketchPt = ApiSketchArc.GetCenterPoint2() ??
          throw new CadCallException(Internal.Functions.GetFullMemberName(ApiSketchArc, nameof(ApiSketchArc.GetCenterPoint2)));
        return new SketchPoint(sketchPt, Context);
      }
      catch (System.Runtime.InteropServices.ExternalException ex)
      {
        throw new CadInteropException(ex);
      }
    }

    public Point GetLocalCenter()
    {
      return GetCenterPoint().GetLocalPoint();
    }


    public Point GetCenter()
    {
      return GetCenterPoint().GetPoint();
    }
    
    public double GetRadius()
    {
      try
      {
        return ApiSketchArc.GetRadius();
      }
      catch (System.Runtime.InteropServices.ExternalException ex)
      {
        throw new CadInteropException(ex);
      }
    }

    /// <summary>
    /// Only a 3D sketch is queried; the result must be a three-element array, otherwise
    /// CadCallException is thrown. For a 2D sketch, UnitZ is returned without any API call.
    /// </summary>
    public Vector GetLocalNormal()
    {
      if (GetSketch().Is3D())
      {
        try
        {
          var nv = (double[])ApiSketchArc.GetNormalVector();
          if (nv is null || nv.Length != 3)
            throw new CadCallException(Internal.Functions.GetFullMemberName(ApiSketchArc, nameof(ApiSketchArc.GetNormalVector)));
          return new Vector(nv[0], nv[1], nv[2]);
        }
        catch (System.Runtime.InteropServices.ExternalException ex)
        {
          throw new CadInteropException(ex);
        }
      }
      else
      {
        return Vector.UnitZ;
      }
    }

    /// <summary>
    /// The local normal is carried into model coordinates by the inverted ModelToSketchTransform,
    /// then by the component transform. The identity is used when there is no component or the
    /// component is the root. For example, a 2D arc on a plane whose sketch Z maps to model +Y
    /// gives +Y before the component step.
    /// </summary>
    public Vector GetNormal()
    { 
      Sketch parentSketch = (Sketch)GetSketch();
      var sketchToModel = parentSketch.GetModelToSketchTransform();
      var modelToSketch = sketchToModel.Invert();
      var component = parentSketch.GetComponent();
      var compTr = component is not null && !component.IsRoot() ? component.GetTransform() : Matrix.Identity;

      var normalSketch = GetLocalNormal();
      var normalModel = normalSketch.Transform(modelToSketch);
      var normalWorld = normalModel.Transform(compTr);
      return normalWorld;
    }

    public override (Point, Point) GetLocalPoints()
    {
      (SketchPoint pt1, SketchPoint pt2) = GetSketchPoints();
      return (pt1.GetLocalPoint(), pt2.GetLocalPoint());
    }
   
    public override (Point, Point) GetPoints()
    {
      (SketchPoint pt1, SketchPoint pt2) = GetSketchPoints();
      return (pt1.GetPoint(), pt2.GetPoint());
    }

    /// <summary>
    /// A direction of 0 is reported as a failed call. Any negative value means clockwise, so -1
    /// gives true and 1 gives false.
    /// </summary>
    public bool IsClockwise()
    {
      try
      {
        int dir = ApiSketchArc.GetRotationDir();
        if (dir == 0)
          throw new CadCallException(Internal.Functions.GetFullMemberName(ApiSketchArc, nameof(ApiSketchArc.GetRotationDir)));
        return dir < 0;
      }
      catch (System.Runtime.InteropServices.ExternalException ex)
      {
        throw new CadInteropException(ex);
      }
    }
  }
}
