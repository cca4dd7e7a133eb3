/*
 * Wraps a SolidWorks sketch feature and exposes its dimensions, contours, segments, reference
 * plane or face, edit state and visibility as library objects. Calls into the COM API are wrapped
 * so that an ExternalException comes out as CadInteropException, and a null API result becomes a
 * CadCallException naming the member. Dimensions are collected by name from the sketch's relation
 * manager, and GetDimensions and SetDimensions rebuild that map on every call. Activate and Close
 * go through the owning ModelDoc's sketch manager and throw ModelContextException unless that
 * model is the active document. FindFace carries the sketch plane into the component frame and
 * tests a component's faces against it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SWConst = SolidWorks.Interop.swconst;
using Swx = SolidWorks.Interop.sldworks;

using Zenledex.Core.Enums;
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;

namespace Zenledex.Core.Sw
{
  public class Sketch : Feature, ISketch
{
  internal SolidWorks.Interop.sldworks.Sketch ApiSketch { get; }

    /// <summary>
    /// The same COM object is handed to the base as its feature interface, so feature-level members
    /// and sketch members address one object.
    /// </summary>
    internal Sketch(SolidWorks.Interop.sldworks.Sketch apiSketch, ModelDoc context) : base(apiSketch as Swx.Feature, context, ObjectType.Sketch)
    {
      ApiSketch = apiSketch ?? throw new ArgumentNullException(nameof(apiSketch));
    }

    /// <summary>
    /// Relation types treated as driving dimensions; relations of any other type are skipped when
    /// the dimension map is built.
    /// </summary>
    private static readonly HashSet<SolidWorks.Interop.swconst.swConstraintType_e> dimensionTypes =
    [
      SolidWorks.Interop.swconst.swConstraintType_e.swConstraintType_ANGLE,
      SolidWorks.Interop.swconst.swConstraintType_e.swConstraintType_DIAMETER,
      SolidWorks.Interop.swconst.swConstraintType_e.swConstraintType_DISTANCE,
      SolidWorks.Interop.swconst.swConstraintType_e.swConstraintType_OFFSETEDGE,
      SolidWorks.Interop.swconst.swConstraintType_e.swConstraintType_RADIUS
    ];

    /// <summary>
    /// Walks every relation of the sketch and keeps the dimensional ones, keyed by
    /// Dimension.GetName(). If two relations give the same name, the later one overwrites the
    /// earlier. A sketch with no relations yields an empty dictionary.
    /// </summary>
    private Dictionary<string, Dimension> GetDimensionObjects()
    {
      try
      {
        var relationManager = ApiSketch.RelationManager ??
          throw new CadCallException(Internal.Functions.GetFullMemberName(ApiSketch, nameof(ApiSketch.RelationManager)));
        // A null relation list is treated as an empty sketch rather than as a failed call.
        object[] relations = relationManager.GetRelations(0) ?? Array.Empty<object>();
        var result = new Dictionary<string, Dimension>();
        foreach (Swx.SketchRelation relation in relations)
        {
          // The raw integer is cast to the enum only so it can be looked up in dimensionTypes.
          var constraintType = (SWConst.swConstraintType_e)relation.GetRelationType();
          if (dimensionTypes.Contains(constraintType))
          {
            // A dimensional relation must have a display dimension; a null one is reported as a
            // failed API call rather than skipped.
            var displayDimension = (Swx.DisplayDimension)relation.GetDisplayDimension() ??
              throw new CadCallException(Internal.Functions.GetFullMemberName(relation, nameof(relation.GetDisplayDimension)));
            var dimension = displayDimension.GetDimension2(0) ??
              throw new CadCallException(Internal.Functions.GetFullMemberName(displayDimension, nameof(displayDimension.GetDimension2)));
            var dim = new Dimension(dimension);
            result[dim.GetName()] = dim;
          }
        }
        return result;
      }
      catch (System.Runtime.InteropServices.ExternalException ex)
      {
        throw new CadInteropException(ex);
      }
    }

    /// <summary>
    /// Converts the API's transform object into the library Matrix through SwMatrix. A null
    /// transform raises CadCallException.
    /// </summary>
    public Matrix GetModelToSketchTransform()
    {
      try
      {
        var transform = ApiSketch.ModelToSketchTransform ??
          throw new CadCallException(Internal.Functions.GetFullMemberName(ApiSketch, nameof(ApiSketch.ModelToSketchTransform)));
        var matrix = new Internal.SwMatrix(transform);
        return matrix.Matrix;
      }
      catch (System.Runtime.InteropServices.ExternalException ex)
      {
        throw new CadInteropException(ex);
      }
    }

    public ISketchContour[] GetSketchContours()
    {
      try
      {
        // A null API result becomes an empty array. Each raw object is wrapped in SwObject with
        // ThrowUnsupported set, and the result is cast directly to SketchContour, so a non-null
        // result of another type throws InvalidCastException. ToArray runs the query inside the
        // try, so COM errors raised during enumeration are still translated.
        return ((object[])ApiSketch.GetSketchContours() ?? [])
          .Select(o => new Internal.SwObject(o, Context) { ThrowUnsupported = true })
          .Select(o => o.GetObject())
          .Select(o => (SketchContour)o)
          .ToArray();
      }
      catch (System.Runtime.InteropServices.ExternalException ex)
      {
        throw new CadInteropException(ex);
      }
    }

    public ISketchSegment[] GetSketchSegments()
    {
      try
      {
        // Same pattern as GetSketchContours, casting each wrapped object to SketchSegment.
        return ((object[])ApiSketch.GetSketchSegments() ?? [])
          .Select(o => new Internal.SwObject(o, Context) { ThrowUnsupported = true })
          .Select(o => o.GetObject())
          .Select(o => (SketchSegment)o)
          .ToArray();
      }
      catch (System.Runtime.InteropServices.ExternalException ex)
      {
        throw new CadInteropException(ex);
      }
    }

    /// <summary>
    /// Names with no matching dimension are ignored without error. For example, with only D1 in the
    /// sketch, {"D1": 0.05, "X": 1} sets D1 to 0.05 and drops X.
    /// </summary>
    public void SetDimensions(IDictionary<string, double> values)
    {
      if (values == null)
        throw new ArgumentNullException(nameof(values));
      try
      {
        var dimsObjs = GetDimensionObjects();
        foreach (var kvp in values)
        {
          if (dimsObjs.TryGetValue(kvp.Key, out var dim))
            dim.SetValue(kvp.Value);
        }
      }
      catch (System.Runtime.InteropServices.ExternalException ex)
      {
        throw new CadInteropException(ex);
      }
    }

    /// <summary>
    /// Returns a fresh name-to-value snapshot. It is empty when the sketch has no dimensional
    /// relations.
    /// </summary>
    public Dictionary<string, double> GetDimensions()
    {
      var dimsObjs = GetDimensionObjects();
      return dimsObjs.ToDictionary(d => d.Key, d => d.Value.GetValue());
    }

    public bool Is3D()
    {
      try
      {
        return ApiSketch.Is3D();
      }
      catch (System.Runtime.InteropServices.ExternalException ex)
      {
        throw new CadInteropException(ex);
      }
    }

    /// <summary>
    /// Tells whether this sketch is the one open for editing.
    /// </summary>
    public bool IsActive()
    {
      try
      {
        var activeSketch = Context.GetSketchManager().ActiveSketch;
        // The active API sketch is wrapped in a new Sketch so that the base Equals can compare it
        // with this one. The null check short-circuits before any wrapping.
        return activeSketch is not null && new Sketch(activeSketch, Context).Equals(this);
      }
      catch (System.Runtime.InteropServices.ExternalException ex)
      {
        throw new CadInteropException(ex);
      }
    }

    /// <summary>
    /// The model must be the active document. If this sketch is already open, nothing happens.
    /// </summary>
    public void Activate()
    {
      if (!Context.IsActive())
        throw new ModelContextException(Context.GetTitle(), Context.Instance.GetActiveModel()?.GetTitle());

      var sketchManager = Context.GetSketchManager();
      try
      {
        var activeSketch = sketchManager.ActiveSketch;
        if (activeSketch is not null)
        {
          var sketch = new Sketch(activeSketch, Context);
          if (sketch.Equals(this))
            return;
          // Another sketch is open, so InsertSketch(true) exits it first. The selection and
          // EditSketch below then act on this sketch rather than on the open one.
          sketchManager.InsertSketch(true);
        }

        // EditSketch opens the currently selected sketch, so this feature has to be selected
        // immediately before the call.
        Select(0, false);
        Context.ApiModelDoc.EditSketch();
      }
      catch (System.Runtime.InteropServices.ExternalException ex)
      {
        throw new CadInteropException(ex);
      }
    }

    /// <summary>
    /// Exits whichever sketch is being edited, which is not necessarily this one. Does nothing when
    /// no sketch is open.
    /// </summary>
    public void Close()
    {
      if (!Context.IsActive())
        throw new ModelContextException(Context.GetTitle(), Context.Instance.GetActiveModel()?.GetTitle());

      var sketchManager = Context.GetSketchManager();
      try
      {
        if (sketchManager.ActiveSketch is not null)
        {
          sketchManager.InsertSketch(true);
        }
      }
      catch (System.Runtime.InteropServices.ExternalException ex)
      {
        throw new CadInteropException(ex);
      }
    }

    public ISketchTools GetSketchTools()
    {
      // Each call returns a new SketchTools bound to the model's sketch manager.
      return new SketchTools(Context.GetSketchManager(), Context);
    }

    public void Hide()
    {
      // BlankSketch acts on the current selection, so this sketch is selected first. The Select
      // call sits outside the try, so its exceptions are not translated here.
      Context.Select(new HashSet<INamedObject> { this }, 1);
      try 
      { 
        Context.ApiModelDoc.BlankSketch(); 
      }
      catch (System.Runtime.InteropServices.ExternalException ex) 
      { 
        throw new CadInteropException(ex); 
      }
    }

    public void Show()
    {
      // Same as Hide: this sketch is selected, then UnblankSketch shows it.
      Context.Select(new HashSet<INamedObject> { this }, 1);
      try 
      { 
        Context.ApiModelDoc.UnblankSketch(); 
      }
      catch (System.Runtime.InteropServices.ExternalException ex) 
      { 
        throw new CadInteropException(ex); 
      }
    }

    public IPlane? GetPlane()
    {
      // GetReferenceEntity reports the kind of reference through type. Only a datum plane produces
      // a result; a face reference or no reference returns null.
      int type = 0;
      try
      {
        if ((Swx.Entity)ApiSketch.GetReferenceEntity(ref type) is Swx.Entity entity)
        {
          if (type == (int)SWConst.swSelectType_e.swSelDATUMPLANES)
          {
            // An entity that is not already safe is replaced by its safe form before being cast to
            // a Feature. A null safe entity raises CadCallException.
            var safeEntity = (entity.IsSafe ? entity : entity.GetSafeEntity()) ??
              throw new CadCallException(Internal.Functions.GetFullMemberName(entity, nameof(entity.GetSafeEntity)));
            var refPlane = (Swx.Feature)safeEntity;
            // The plane feature's specific feature is its RefPlane interface, which is what
            // RefPlane wraps.
            var apiRefPlane = (Swx.RefPlane)refPlane.GetSpecificFeature2() ??
              throw new CadCallException(Internal.Functions.GetFullMemberName(refPlane, nameof(refPlane.GetSpecificFeature2)));
            return new RefPlane(apiRefPlane, Context);
          }
          else
          {
            return null;
          }
        }
        else
        {
          return null;
        }
      }
      catch (System.Runtime.InteropServices.ExternalException ex)
      {
        throw new CadInteropException(ex);
      }
    }

    public IPlaneFace? GetFace()
    {
      int type = 0;
      try
      {
        // Mirrors GetPlane, but accepts only a face reference.
        if ((Swx.Entity)ApiSketch.GetReferenceEntity(ref type) is Swx.Entity entity)
        {
          if (type == (int)SWConst.swSelectType_e.swSelFACES)
          {
            var safeEntity = (entity.IsSafe ? entity : entity.GetSafeEntity()) ??
              throw new CadCallException(Internal.Functions.GetFullMemberName(entity, nameof(entity.GetSafeEntity)));
            Swx.ModelDocExtension docExt = Context.GetExtension();
            // The face is returned only when a persistent reference can be obtained for it;
            // otherwise the result is null.
            if (docExt.GetPersistReference3(safeEntity) != null)
            {
              return new PlaneFace((Swx.Face2)safeEntity, Context);
            }
            else
            {
              return null;
            }
          }
          else
          {
            return null;
          }
        }
        else
        {
          // No face...
          return null;
        }
      }
      catch (System.Runtime.InteropServices.ExternalException ex)
      {
        throw new CadInteropException(ex);
      }
    }

    /// <summary>
    /// Builds the sketch plane in the frame of the sketch's component and returns the first face,
    /// body by body, that PlaneFaceEval matches. Returns null if no face matches.
    /// </summary>
    public IPlaneFace? FindFace(IComponent component)
    {
      if(component is null)
        throw new ArgumentNullException(nameof(component));

      var sketchToModel = GetModelToSketchTransform();
      // The inverse of the API's ModelToSketchTransform is used here; its coordinate system gives
      // the sketch origin and Z axis in model coordinates.
      var modelToSketch = sketchToModel.Invert();
      var self = modelToSketch.GetCoordinateSystem();
      // A sketch that has no component is not moved, because the identity matrix is used.
      var transform = this.GetComponent()?.GetTransform() ?? Matrix.Identity;
      var origin = self.Origin.Transform(transform);
      var normal = self.ZAxis.Transform(transform);
      var eval = new Params.PlaneFaceEval(origin, normal);
      foreach (var body in component.GetBodies())
      {
        foreach (var face in body.GetFaces())
        {
          if(eval.Matches(face))
            return (IPlaneFace)face;
        }
      }
      return null;
    }
  }
}
