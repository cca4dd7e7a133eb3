/*
 * Builds, updates, tests and removes round through-holes, each made as a sketch of circles on a
 * planar face plus a cut feature owned by that sketch, while an assembly is the active document.
 * The create, update and delete methods share one pattern: turn off automatic normal-to-sketch
 * view, switch editing to the face's component where needed, work in the sketch, then in a finally
 * block restore the setting and return editing to the assembly or to the previous edit target.
 * Propagation reads circles from a source sketch or from the circular inner loops of a source
 * face, projects them onto a target face's plane in assembly space, optionally filters them by
 * footprint and cut depth against the target body, and then creates or updates holes there.
 * TestCut and TestCutInternal measure a would-be cut by intersecting the body with a cylinder
 * instead of changing the model.
 */
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Core.Wrapper.Sketches;
using System;
using System.Collections.Generic;
using System.Linq;
using static Zenledex.Core.Solidworks;
using static Zenledex.Core.Wrapper.SelectionManager;
using static Zenledex.Core.Wrapper.UserPreferences;
using static SolidWorks.Interop.swconst.swBodyOperationType_e;
using static SolidWorks.Interop.swconst.swDocumentTypes_e;
using static SolidWorks.Interop.swconst.swEndConditions_e;

namespace Zenledex.Part
{
  public static class Holes
  {
    /// <summary>
    /// Tells TransformCoords which space incoming centres are in: assembly space is mapped through
    /// the component and sketch transforms, component space only through the sketch transform, and
    /// sketch coordinates pass through unchanged.
    /// </summary>
    public enum CoordContext
    {
      Assembly = 0,
      Component = 1,
      Sketch = 2,
    }

    /// <summary>
    /// Maps hole centres into the sketch's own coordinates so they can be drawn with the sketch
    /// manager; radii are carried across untouched.
    /// </summary>
    private static IList<(Point, double)> TransformCoords(
      IList<(Point Center, double Radius)> coords,
      Component component,
      Sketch sketch,
      CoordContext coordContext
    )
    {
      // The same list instance is handed back here, not a copy.
      if (coordContext == CoordContext.Sketch)
      {
        return coords;
      }
      // For assembly coordinates the inverse of the component's placement is combined with the
      // model-to-sketch transform, so a point is first taken back into the component's model space
      // and then into sketch space.
      Matrix transform = coordContext == CoordContext.Component
        ? sketch.ModelToSketchTransform
        : component.Transform.Invert().Multiply(sketch.ModelToSketchTransform);
      return coords.Select(c => (c.Center.Transform(transform), c.Radius)).ToList();
    }

    /// <summary>
    /// Convenience overload that pairs every centre with the same radius and forwards to
    /// CreateWithRadius.
    /// </summary>
    public static Sketch CreateWithSameRadius(
      Face face,
      IList<Point> centers,
      double radius,
      CoordContext coordContext = CoordContext.Assembly
    )
    {
      List<(Point, double)> coords = centers.Select(c => (c, radius)).ToList();
      return CreateWithRadius(face, coords, coordContext);
    }

    /// <summary>
    /// Creates a sketch on the face with one circle per entry and cuts it, first up to next and
    /// then through all if that fails. Returns the new sketch, or null when coords is empty or
    /// neither cut could be made, in which case the sketch is removed again. The active document
    /// must be an assembly, as it is cast to AssemblyDoc.
    /// </summary>
    public static Sketch CreateWithRadius(
      Face face,
      IList<(Point, double)> coords,
      CoordContext coordContext = CoordContext.Assembly
    )
    {
      if (coords.Count == 0)
      {
        return null;
      }
      ModelDoc model = ActiveDoc;
      AssemblyDoc assembly = (AssemblyDoc)model;
      // The previous value is kept so the finally block can put the user's setting back whatever
      // happens.
      bool prevAutoNormalToSketchSettingIsEnabled = SetAutoNormalToSketch(false);
      Component editTarget = null;
      bool editTargetIsRoot = false;
      try
      {
        Component component = face.GetComponentOfEntity();
        component.Resolve(false);
        editTarget = assembly.GetEditTargetComponent();
        // A root edit target means the assembly itself is being edited; null makes the finally
        // block return to plain assembly editing.
        if (editTarget.IsRoot())
        {
          editTarget = null;
        }
        else if (editTarget.Name.Equals(component.Name, StringComparison.Ordinal))
        {
          editTargetIsRoot = true;
        }
        if (!editTargetIsRoot)
        {
          component.SelectStrict();
          try
          {
            // A failure is tolerated only when the reported command status is -1 and the component
            // has become the edit target anyway; any other failure is rethrown.
            assembly.EditSelectedPart(false);
          }
          catch (SolidworksException e)
          {
            if ((int)e.Data["swEditPartCommandStatus"] != -1)
            {
              throw;
            }
            if (!assembly.GetEditTargetComponent().Name.Equals(component.Name, StringComparison.Ordinal))
            {
              throw;
            }
          }
        }
        face.SelectStrict();
        SketchManager sketchManager = model.GetSketchManager();
        // Opens a new sketch on the face selected just above, so the face selection must come
        // right before this call.
        sketchManager.InsertSketch(false);
        Sketch sketch = sketchManager.ActiveSketch;
        // AddToDB writes circles straight into the sketch database, so nearby geometry does not
        // snap or add relations to them; it is switched off again before the sketch is closed.
        sketchManager.AddToDB = true;
        foreach ((Point center, double radius) in TransformCoords(coords, component, sketch, coordContext))
        {
          sketchManager.CreateCircleByRadius(center, radius);
        }
        sketchManager.AddToDB = false;
        // Closing the sketch leaves it selected, which is what PerformSingleCut works on.
        sketchManager.InsertSketch(true);
        Feature cut = model.GetFeatureManager().PerformSingleCut(false, false, swEndCondUpToNext, 1);
        if (cut == null)
        {
          cut = model.GetFeatureManager().PerformSingleCut(false, false, swEndCondThroughAll, 1);
        }
        // When neither cut succeeds, the empty-handed sketch is selected by name and deleted so no
        // orphan sketch is left behind, and null is returned.
        if (cut == null && sketch != null)
        {
          _ = SelectSketch(sketch.ToFeature().GetNameForSelection(out string _));
          ActiveDoc.DeleteSelection(true, true);
          ClearSelection();
          sketch = null;
        }
        return sketch;
      }
      finally
      {
        _ = SetAutoNormalToSketch(prevAutoNormalToSketchSettingIsEnabled);
        // Restores editing: back to the assembly when the root was the edit target, or back into
        // the earlier component, choosing part or assembly editing from that component's document
        // type.
        if (editTarget == null)
        {
          ClearSelection();
          assembly.EditAssembly();
        }
        else if (!editTargetIsRoot)
        {
          editTarget.SelectStrict();
          if (editTarget.GetModelDoc().GetDocumentType() == swDocPART)
            assembly.EditSelectedPart(true);
          else
            assembly.EditAssembly();
        }
      }
    }

    /// <summary>
    /// Convenience overload that pairs every centre with the same radius and forwards to
    /// UpdateWithRadius.
    /// </summary>
    public static void UpdateWithSameRadius(
      Sketch sketch,
      IList<Point> centers,
      double radius,
      CoordContext coordContext = CoordContext.Assembly,
      AssemblyDoc assembly = null
    )
    {
      List<(Point, double)> coords = centers.Select(c => (c, radius)).ToList();
      UpdateWithRadius(sketch, coords, coordContext, assembly);
    }

    /// <summary>
    /// Moves, adds and removes circles in an existing hole sketch so it matches coords, then makes
    /// sure a working cut exists. Existing circles are reused by nearest match, so holes that
    /// barely move keep their sketch entities. An empty coords list removes the cut but keeps the
    /// sketch hidden, through Delete.
    /// </summary>
    public static void UpdateWithRadius(
      Sketch sketch,
      IList<(Point, double)> coords,
      CoordContext coordContext = CoordContext.Assembly,
      AssemblyDoc assembly = null
    )
    {
      // A passed assembly is used as the model; otherwise the active document is used and must be
      // an assembly.
      ModelDoc model;
      if (assembly != null)
      {
        model = (ModelDoc)assembly;
      }
      else
      {
        model = ActiveDoc;
        assembly = (AssemblyDoc)model;
      }
      Feature sketchFeature = sketch.ToFeature();
      Feature cutFeature = sketchFeature.GetOwnerFeature();
      if (coords.Count == 0)
      {
        // The Delete call works on the active document, not on the assembly passed in.
        Delete(sketch, true);
        return;
      }
      bool prevAutoNormalToSketchSettingIsEnabled = SetAutoNormalToSketch(false);
      Component editTarget = null;
      bool editTargetIsRoot = false;
      try
      {
        Component component = sketchFeature.GetComponentOfEntity();
        editTarget = assembly.GetEditTargetComponent();
        if (editTarget.IsRoot())
        {
          editTarget = null;
        }
        else if (editTarget.Name.Equals(component.Name, StringComparison.Ordinal))
        {
          editTargetIsRoot = true;
        }
        // Unlike creation, no switch into part editing happens here; the sketch feature is
        // selected and opened for editing directly.
        sketchFeature.SelectStrict();
        model.EditSketch();
        SketchManager sketchManager = model.GetSketchManager();
        sketchManager.AddToDB = true;
        IList<(Point, double)> transformedCoords = TransformCoords(coords, component, sketch, coordContext);
        // Only circle segments are considered; arcs is built from segments in the same order, so
        // an index refers to the same circle in both arrays.
        SketchSegment[] segments = sketch.GetSketchSegments()
          .Where(s => s.GetSegmentType() == SegmentType.Circle).ToArray();
        List<SketchArc> arcs = segments.Select(s => s.ToSketchArc()).ToList();
        // Every pair of existing circle and wanted centre gets an entry, so the list holds
        // arcs.Count × coords.Count items; squared distance is enough because it sorts in the same
        // order as the real distance.
        var distanceMap = new List<DistanceMapEntry>(arcs.Count * transformedCoords.Count);
        for (int a = 0; a < arcs.Count; a++)
        {
          for (int b = 0; b < transformedCoords.Count; b++)
          {
            Point arcCenter = arcs[a].Center;
            Point centerB = transformedCoords[b].Item1;
            double deltaX = centerB.X - arcCenter.X;
            double deltaY = centerB.Y - arcCenter.Y;
            double distanceSq = (deltaX * deltaX) + (deltaY * deltaY);
            distanceMap.Add(new DistanceMapEntry(
              distanceSq, a, b
            ));
          }
        }
        // List.Sort is not stable, so pairs with equal distance are taken in no guaranteed order.
        distanceMap.Sort((DistanceMapEntry a, DistanceMapEntry b) => a.Distance.CompareTo(b.Distance));
        var alreadyUsedA = new HashSet<int>();
        var alreadyUsedB = new HashSet<int>();
        // Greedy matching: walking the pairs from nearest to farthest, a pair is taken only if
        // neither its circle nor its centre is already used, until min(centres, circles) pairs are
        // matched. Example: circles at (0,0) and (10,0), new centres (9,0) and (1,0) give squared
        // distances 81, 1, 1, 81, so circle 0 moves to (1,0) and circle 1 to (9,0).
        int iterations = Math.Min(transformedCoords.Count, segments.Length);
        for (int a = 0; iterations > 0; a++)
        {
          DistanceMapEntry entry = distanceMap[a];
          if (!alreadyUsedA.Contains(entry.IndexA) && !alreadyUsedB.Contains(entry.IndexB))
          {
            SketchArc arc = arcs[entry.IndexA];
            (Point center, double radius) = transformedCoords[entry.IndexB];
            arc.Center = center;
            arc.Radius = radius;
            _ = alreadyUsedA.Add(entry.IndexA);
            _ = alreadyUsedB.Add(entry.IndexB);
            iterations--;
          }
        }
        // More centres than circles: each unmatched centre becomes a new circle.
        if (transformedCoords.Count > alreadyUsedB.Count)
        {
          for (int b = 0; b < transformedCoords.Count; b++)
          {
            if (!alreadyUsedB.Contains(b))
            {
              (Point coord, double radius) = transformedCoords[b];
              _ = sketchManager.CreateCircleByRadius(coord, radius);
            }
          }
        }
        else if (segments.Length > alreadyUsedA.Count)
        {
          model.ClearSelection();
          SelectData selectData = model.GetSelectionManager().CreateSelectDataInstance();
          for (int a = 0; a < segments.Length; a++)
          {
            if (!alreadyUsedA.Contains(a))
            {
              segments[a].SelectStrict(true, selectData);
            }
          }
          model.DeleteSelectionStrict();
        }
        sketchManager.AddToDB = false;
        sketchManager.InsertSketch(true);
        // A sketch that had no cut yet gets one; the finally block still runs after this return.
        if (cutFeature == null)
        {
          CreateCutFeature();
          return;
        }
        else if (cutFeature.GetErrorCode(out bool isWarning) != 0 && !isWarning)
        {
          cutFeature.SelectStrict();
          model.DeleteSelectionStrict();
          CreateCutFeature();
        }
      }
      finally
      {
        _ = SetAutoNormalToSketch(prevAutoNormalToSketchSettingIsEnabled);
        if (editTarget == null)
        {
          model.ClearSelection();
          assembly.EditAssembly();
        }
        else if (!editTargetIsRoot)
        {
          editTarget.SelectStrict(false, model.GetSelectionManager().CreateSelectDataInstance());
          if (editTarget.GetModelDoc().GetDocumentType() == swDocPART)
            assembly.EditSelectedPart(true);
          else
            assembly.EditAssembly();
        }
      }
      // Local helper sharing model, sketchFeature and cutFeature with the method: selects the
      // sketch and cuts up to next, falling back to through all.
      void CreateCutFeature()
      {
        sketchFeature.SelectStrict();
        cutFeature = model.GetFeatureManager().PerformSingleCut(false, false, swEndCondUpToNext, 1);
        if (cutFeature == null)
        {
          cutFeature = model.GetFeatureManager().PerformSingleCut(false, false, swEndCondThroughAll, 1);
        }
      }
    }

    /// <summary>
    /// Removes a hole; null is ignored. With keepSketch the cut is deleted and the sketch is kept
    /// but blanked, otherwise the cut is deleted or, when there is none, the sketch itself. Editing
    /// is switched to the sketch's component the same way as in CreateWithRadius and restored
    /// afterwards.
    /// </summary>
    public static void Delete(Sketch sketch, bool keepSketch = false)
    {
      if (sketch == null)
      {
        return;
      }
      Feature sketchFeature = sketch.ToFeature();
      ModelDoc model = ActiveDoc;
      var assembly = (AssemblyDoc)model;
      Component editTarget = null;
      bool editTargetIsRoot = false;
      try
      {
        Component component = sketchFeature.GetComponentOfEntity();
        component.Resolve();
        editTarget = assembly.GetEditTargetComponent();
        if (editTarget.IsRoot())
        {
          editTarget = null;
        }
        else if (editTarget.Name.Equals(component.Name, StringComparison.Ordinal))
        {
          editTargetIsRoot = true;
        }
        if (!editTargetIsRoot)
        {
          component.SelectStrict();
          try
          {
            assembly.EditSelectedPart(false);
          }
          catch (SolidworksException e)
          {
            if ((int)e.Data["swEditPartCommandStatus"] != -1)
            {
              throw;
            }
            if (!assembly.GetEditTargetComponent().Name.Equals(component.Name, StringComparison.Ordinal))
            {
              throw;
            }
          }
        }
        // The cut is found as the feature that owns the sketch; null means the sketch was never
        // cut.
        Feature cutFeature = sketchFeature.GetOwnerFeature();
        if (keepSketch)
        {
          if (cutFeature != null)
          {
            cutFeature.SelectStrict();
            model.DeleteSelectionStrict();
          }
          sketchFeature.SelectStrict();
          model.BlankSketch();
        }
        else
        {
          if (cutFeature != null)
          {
            cutFeature.SelectStrict();
          }
          else
          {
            sketchFeature.SelectStrict();
          }
          model.DeleteSelectionStrict(true, true);
        }
      }
      finally
      {
        if (editTarget == null)
        {
          model.ClearSelection();
          assembly.EditAssembly();
        }
        else if (!editTargetIsRoot)
        {
          editTarget.SelectStrict();
          if (editTarget.GetModelDoc().GetDocumentType() == swDocPART)
            assembly.EditSelectedPart(true);
          else
            assembly.EditAssembly();
        }
      }
    }

    /// <summary>
    /// Simulates cutting a cylinder of the given radius and maxDepth from center along cutDir into
    /// the body and returns (depth, scaled volume) of the material it would remove, or (0, 0) when
    /// nothing intersects or, with checkCoincidence, when the material does not start at the
    /// circle's plane.
    /// </summary>
    private static (double, double) TestCutInternal(
      Point center,
      double radius,
      Vector cutDir,
      double maxDepth,
      Body targetBody,
      Plane targetPlane,
      bool checkCoincidence
    )
    {
      Body[] intersectionBodies = targetBody.PerformOperationUnsafe(
        Modeler.CreateBodyFromCyl(center, cutDir, radius, maxDepth),
        SWBODYINTERSECT
      );
      if (intersectionBodies.Length == 0)
      {
        return (0, 0);
      }
      // Offsets are signed distances from a plane through the circle centre whose normal is the
      // cut direction.
      var targetPlaneAtCircle = new Plane(center, cutDir);
      Body intersectionOnPlane = intersectionBodies[0];
      double intersectionOnPlaneOffset = targetPlaneAtCircle.DistanceToPlaneSigned(
        intersectionOnPlane.GetExtremePoint(targetPlane.Normal).Value
      );
      //find the body that exits the hole body closest to the given target plane if there are multiple
      for (int a = 1; a < intersectionBodies.Length; a++)
      {
        double otherOffset = targetPlaneAtCircle.DistanceToPlaneSigned(
          intersectionBodies[a].GetExtremePoint(targetPlane.Normal).Value
        );
        // The kept piece is the one whose extreme point towards the target plane's normal has the
        // smallest signed offset.
        if (otherOffset < intersectionOnPlaneOffset)
        {
          intersectionOnPlane = intersectionBodies[a];
          intersectionOnPlaneOffset = otherOffset;
        }
      }
      // With checkCoincidence, material that starts more than 1e-6 from the circle's plane counts
      // as no cut.
      if (checkCoincidence && Math.Abs(intersectionOnPlaneOffset) > 1e-6)
      {
        return (0, 0);
      }
      // Depth is the piece's extent along cutDir measured from its near side. Example: near side
      // at offset 0 and far extreme at 0.005 gives depth 0.005.
      double depth = targetPlaneAtCircle.DistanceToPlaneSigned(
        intersectionOnPlane.GetExtremePoint(cutDir).Value
      ) - intersectionOnPlaneOffset;
      // The volume is returned multiplied by 100,000; callers compare scaled values.
      double rawCutVolume = intersectionOnPlane.Volume * 100_000;
      return (depth, rawCutVolume);
    }

    /// <summary>
    /// Public cut test against a face's body: the cut goes into the body, opposite to the face
    /// normal, to at most maxDepth.
    /// </summary>
    public static (double, double) TestCut(
      Point center,
      double radius,
      Face face,
      double maxDepth = 1,
      bool checkCoincidence = false
    )
    {
      Plane faceSurface = face.GetPlane(true);
      // With checkCoincidence, a centre not on the face's plane is rejected before any geometry is
      // built.
      if (checkCoincidence && !faceSurface.IsPointOnPlane(center))
      {
        return (0, 0);
      }
      Vector cutDir = faceSurface.Normal.Scale(-1);
      Component component = face.GetComponentOfEntity();
      // A copy of the body is moved into assembly space, so it matches the assembly-space center
      // and face plane without changing the model.
      Body faceBody = component.GetBody().Copy();
      faceBody.ApplyTransform(component.Transform);
      return TestCutInternal(center, radius, cutDir, maxDepth, faceBody, faceSurface, checkCoincidence);
    }

    /// <summary>
    /// Deletes the given circles from a hole sketch; an empty list does nothing.
    /// </summary>
    public static void DeleteArcs(Sketch sketch, IList<SketchArc> arcs)
    {
      if (arcs.Count == 0)
      {
        return;
      }
      ModelDoc model = ActiveDoc;
      var assembly = (AssemblyDoc)model;
      Feature sketchFeature = sketch.ToFeature();
      int numCirclesInSketch = sketch.GetSketchSegments().Where(s => s.GetSegmentType() == SegmentType.Circle).Count();
      // When the list covers all circles of the sketch, only the cut feature is deleted and the
      // sketch is left untouched.
      if (arcs.Count >= numCirclesInSketch)
      {
        Feature cutFeature = sketchFeature.GetOwnerFeature();
        if (cutFeature != null)
        {
          cutFeature.SelectStrict();
          model.DeleteSelectionStrict();
        }
        return;
      }
      bool prevAutoNormalToSketchSettingIsEnabled = SetAutoNormalToSketch(false);
      Component editTarget = null;
      bool editTargetIsRoot = false;
      try
      {
        Component component = sketchFeature.GetComponentOfEntity();
        editTarget = assembly.GetEditTargetComponent();
        if (editTarget.IsRoot())
        {
          editTarget = null;
        }
        else if (editTarget.Name.Equals(component.Name, StringComparison.Ordinal))
        {
          editTargetIsRoot = true;
        }
        sketchFeature.SelectStrict();
        model.EditSketch();
        SketchManager sketchManager = model.GetSketchManager();
        sketchManager.AddToDB = true;
        ClearSelection();
        // The shared select data is passed with append set, so all arcs end up selected together
        // for one delete call.
        SelectData selectData = CreateSelectData();
        foreach (SketchArc arc in arcs)
        {
          arc.ToSketchSegment().SelectStrict(true, selectData);
        }
        model.DeleteSelection(false, false);
        sketchManager.AddToDB = false;
        sketchManager.InsertSketch(true);
        // Editing is restored here inside the try and again in the finally block below.
        if (editTarget == null)
        {
          ClearSelection();
          assembly.EditAssembly();
        }
        else
        {
          editTarget.SelectStrict();
          if (editTarget.GetModelDoc().GetDocumentType() == swDocPART)
            assembly.EditSelectedPart(true);
          else
            assembly.EditAssembly();
        }
      }
      finally
      {
        _ = SetAutoNormalToSketch(prevAutoNormalToSketchSettingIsEnabled);
        if (editTarget == null)
        {
          ClearSelection();
          assembly.EditAssembly();
        }
        else if (!editTargetIsRoot)
        {
          editTarget.SelectStrict();
          if (editTarget.GetModelDoc().GetDocumentType() == swDocPART)
            assembly.EditSelectedPart(true);
          else
            assembly.EditAssembly();
        }
      }
    }

    /// <summary>
    /// Filters propagated circles against the target body and returns the survivors' centres and
    /// radii. Circles that fail a test and came from a sketch have their source arcs added to
    /// culledSourceArcs; with neither check enabled every circle passes and the list stays empty.
    /// </summary>
    private static List<(Point, double)> PreparePropagateCoords(
      Face targetFace,
      Plane targetPlane,
      bool checkPositions,
      bool checkDepths,
      List<CircleData> circles,
      out List<SketchArc> culledSourceArcs
    )
    {
      if (!(checkPositions || checkDepths))
      {
        culledSourceArcs = new List<SketchArc>();
      }
      else
      {
        culledSourceArcs = new List<SketchArc>();
        Component targetComponent = targetFace.GetComponentOfEntity();
        Vector cutDir = targetPlane.Normal.Scale(-1);
        Body faceBody = targetComponent.GetBody().Copy();
        faceBody.ApplyTransform(targetComponent.Transform);
        if (checkPositions)
        {
          var correctCircles = new List<CircleData>();
          foreach (CircleData circle in circles)
          {
            // A thin 0.001-deep cylinder tests only the circle's footprint on the target face.
            const double depth = 0.001;
            Body circleBody = Modeler.CreateBodyFromCyl(circle.Center, cutDir, circle.Radius, depth);
            double volume = circleBody.Volume;
            Body[] testResult = faceBody.PerformOperationUnsafe(circleBody, SWBODYINTERSECT);
            // A circle passes only if the intersection is a single body whose scaled volume
            // matches the cylinder's within 1e-6, meaning the whole footprint lies on material.
            if ((testResult.Length == 1) && ((volume * 100_000) - (testResult[0].Volume * 100_000) < 1e-6))
            {
              correctCircles.Add(circle);
            }
            else if (circle.SketchArc != null)
            {
              culledSourceArcs.Add(circle.SketchArc);
            }
          }
          circles = correctCircles;
        }
        if (checkDepths)
        {
          // Tracks the circles with the smallest rounded depth; depth starts at int.MaxValue so
          // the first valid circle always sets it.
          var deepestCircles = new HashSet<int>();
          int depth = int.MaxValue;
          for (int a = 0; a != circles.Count; a++)
          {
            (double depthNew, double _) = TestCutInternal(
              circles[a].Center,
              circles[a].Radius,
              cutDir,
              2,
              faceBody,
              targetPlane,
              false
            );
            //remove cuts that don't occur (circle out of range)
            if (depthNew < 1e-6)
            {
              continue;
            }
            // Depth is rounded to four decimals, scaled by 1,000 and truncated. Example: 0.00523
            // rounds to 0.0052 and becomes 5, and 0.0058 also becomes 5, so both count as equal.
            int tempDepth = (int)(Math.Round(depthNew, 4) * 1_000);
            // Equal depth joins the current set; a smaller depth replaces the set; circles skipped
            // above never join and are culled below.
            if (tempDepth == depth)
            {
              _ = deepestCircles.Add(a);
            }
            else if (tempDepth < depth)
            {
              depth = tempDepth;
              deepestCircles = new HashSet<int> { a };
            }
          }
          var deepCircles = new List<CircleData>();
          for (int a = 0; a != circles.Count; a++)
          {
            if (deepestCircles.Contains(a))
            {
              deepCircles.Add(circles[a]);
            }
            else if (circles[a].SketchArc != null)
            {
              culledSourceArcs.Add(circles[a].SketchArc);
            }
          }
          circles = deepCircles;
        }
      }
      return circles.Select(c => (c.Center, c.Radius)).ToList();
    }

    /// <summary>
    /// One candidate pairing for UpdateWithRadius: IndexA into the existing circles, IndexB into
    /// the wanted centres, Distance as squared distance.
    /// </summary>
    private readonly struct DistanceMapEntry
    {
      internal readonly double Distance;
      internal readonly int IndexA;
      internal readonly int IndexB;

      internal DistanceMapEntry(double distance, int indexA, int indexB)
      {
        this.Distance = distance;
        this.IndexA = indexA;
        this.IndexB = indexB;
      }
    }

    /// <summary>
    /// A propagated circle: SketchArc is the source arc when read from a sketch and null when read
    /// from a face; Center is already projected onto the target plane in assembly space.
    /// </summary>
    private readonly struct CircleData
    {
      internal readonly SketchArc SketchArc;
      internal readonly Point Center;
      internal readonly double Radius;

      internal CircleData(SketchArc sketchArc, Point center, double radius)
      {
        this.SketchArc = sketchArc;
        this.Center = center;
        this.Radius = radius;
      }
    }

    /// <summary>
    /// Reads every arc of the source sketch, moves its centre from sketch space through model space
    /// into assembly space and projects it onto the target plane; a null sketch gives an empty
    /// list.
    /// </summary>
    private static List<CircleData> GetCirclesFromSketch(Sketch sourceSketch, Plane targetPlane)
    {
      if (sourceSketch == null)
      {
        return new List<CircleData>();
      }
      // The inverted model-to-sketch transform takes sketch points to the component's model space,
      // and the component transform then places them in the assembly.
      Matrix transform = sourceSketch.ModelToSketchTransform.Invert()
        .Multiply(sourceSketch.ToFeature().GetComponentOfEntity().Transform);
      var projectedCircles = new List<CircleData>();
      foreach (SketchArc arc in sourceSketch.GetSketchArcs())
      {
        Point center = targetPlane.ProjectPointOntoPlane(arc.Center.Transform(transform));
        projectedCircles.Add(new CircleData(arc, center, arc.Radius));
      }
      return projectedCircles;
    }

    /// <summary>
    /// Reads circular holes from a face for propagation; the result carries no sketch arcs.
    /// </summary>
    private static List<CircleData> GetCirclesFromFace(Face sourceFace, Plane targetPlane)
    {
      Matrix transform = sourceFace.GetComponentOfEntity().Transform;
      List<CircleData> circles = new List<CircleData>();
      foreach (Loop innerLoop in sourceFace.GetLoops())
      {
        // Only inner loops with at most one edge are taken, and only when that edge is a circle.
        // These are read as existing round holes. Centres are moved into assembly space and
        // projected onto the target plane.
        if (!innerLoop.IsOuter() && innerLoop.GetEdgeCount() <= 1)
        {
          Curve curve = innerLoop.GetEdges().First().GetCurve();
          if (curve.IsCircle)
          {
            (Point center, Vector _, double radius) = curve.GetCircleParams();
            circles.Add(new CircleData(null, targetPlane.ProjectPointOntoPlane(center.Transform(transform)), radius));
          }
        }
      }
      return circles;
    }

    /// <summary>
    /// Copies a sketch's circles onto another face as a new cut, after the optional checks;
    /// culledSourceArcs lists the source arcs that were dropped.
    /// </summary>
    public static Sketch PropagateFromSketch(
      Sketch sourceSketch,
      Face targetFace,
      out List<SketchArc> culledSourceArcs,
      bool checkPositions = false,
      bool checkDepths = false
    )
    {
      Plane targetPlane = targetFace.GetPlane(true);
      List<CircleData> sourceCircles = GetCirclesFromSketch(sourceSketch, targetPlane);
      List<(Point, double)> filteredCoords = PreparePropagateCoords(
        targetFace,
        targetPlane,
        checkPositions,
        checkDepths,
        sourceCircles,
        out culledSourceArcs
      );
      // Centres are already in assembly space, so the default Assembly context applies.
      return CreateWithRadius(targetFace, filteredCoords);
    }

    /// <summary>
    /// Like PropagateFromSketch, but takes the circles from a face's holes; there are no source
    /// arcs, so the culled list is discarded.
    /// </summary>
    public static Sketch PropagateFromFace(
      Face sourceFace,
      Face targetFace,
      bool checkPositions = false,
      bool checkDepths = false
    )
    {
      Plane targetPlane = targetFace.GetPlane(true);
      List<(Point, double)> filteredCoords = PreparePropagateCoords(
        targetFace,
        targetPlane,
        checkPositions,
        checkDepths,
        GetCirclesFromFace(sourceFace, targetPlane),
        out List<SketchArc> _
      );
      return CreateWithRadius(targetFace, filteredCoords);
    }

    /// <summary>
    /// Brings an already propagated hole sketch up to date with its source sketch, using the face
    /// the target sketch references.
    /// </summary>
    public static void UpdatePropagatedFromSketch(
      Sketch sourceSketch,
      Sketch targetSketch,
      out List<SketchArc> culledSourceArcs,
      bool checkPositions = false,
      bool checkDepths = false
    )
    {
      Face targetFace = targetSketch.GetReferencedFaceStrict();
      Plane targetPlane = targetFace.GetPlane(true);
      Feature cutFeature = targetSketch.ToFeature().GetOwnerFeature();
      if (cutFeature != null)
      {
        //suppress this for testing so it doesn't influence the results
        cutFeature.SetSuppression(true);
      }
      List<(Point, double)> filteredCoords = PreparePropagateCoords(
        targetFace,
        targetPlane,
        checkPositions,
        checkDepths,
        GetCirclesFromSketch(sourceSketch, targetPlane),
        out culledSourceArcs
      );
      if (cutFeature != null)
      {
        cutFeature.SetSuppression(false);
      }
      UpdateWithRadius(targetSketch, filteredCoords);
    }

    /// <summary>
    /// Face-sourced counterpart of UpdatePropagatedFromSketch, with the same
    /// suppress-test-unsuppress order before updating the target sketch.
    /// </summary>
    public static void UpdatePropagatedFromFace(
      Face sourceFace,
      Sketch targetSketch,
      bool checkPositions = false,
      bool checkDepths = false
    )
    {
      Face targetFace = targetSketch.GetReferencedFaceStrict();
      Feature cutFeature = targetSketch.ToFeature().GetOwnerFeature();
      if (cutFeature != null)
      {
        //suppress this for testing so it doesn't influence the results
        cutFeature.SetSuppression(true);
      }
      Plane targetPlane = targetFace.GetPlane(true);
      List<(Point, double)> filteredCoords = PreparePropagateCoords(
        targetFace,
        targetPlane,
        checkPositions,
        checkDepths,
        GetCirclesFromFace(sourceFace, targetPlane),
        out List<SketchArc> _
      );
      if (cutFeature != null)
      {
        cutFeature.SetSuppression(false);
      }
      UpdateWithRadius(targetSketch, filteredCoords);
    }
  }
}
