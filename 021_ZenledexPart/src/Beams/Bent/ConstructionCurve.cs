/*
 * Wraps the curve a bent beam follows, either as a sketch segment together with its underlying
 * curve or as a bare curve with no segment. When a segment is present, the start point and start
 * tangent are mapped from sketch space into global coordinates, while GetPoint and GetTangent
 * return untransformed values. Bounds come from the segment when there is one, so evaluation stays
 * within the drawn piece. RecreateInSketch replaces a sketch's contents with this curve as a
 * spline.
 */
using System;
using System.Linq;
using Zenledex.Core;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Core.Wrapper.Sketches;
using Zenledex.Core.Wrapper.Sketches.Splines;

namespace Zenledex.Part.Beams.Bent
	{
	public class ConstructionCurve
		{
		public SketchSegment Segment { get; private set; }
		public Curve DefiningCurve { get; private set; }
		
		public ConstructionCurve(PersistReference reference)
			: this(reference.GetObjectStrict<SketchSegment>())
			{}

		/// <summary>
		/// Null, points, text and ellipses fail; every other segment type, lines included, passes.
		/// </summary>
		public static bool CheckSegment(SketchSegment segment)
			{
			if (segment == null)
				return false;
			var type = segment.GetSegmentType();
			if (type == SegmentType.swSketchPOINT ||
			    type == SegmentType.swSketchTEXT ||
			    type == SegmentType.swSketchELLIPSE)
				return false;
			return true;
			}


		public ConstructionCurve(SketchSegment segment)
			{
			if (!CheckSegment(segment))
				throw new ArgumentException("Segment is not a bent curve");

			Segment = segment;
			DefiningCurve = segment.GetCurve();
			}

		/// <summary>
		/// A bare curve must not be a line or line segment; with no sketch attached, the transforms
		/// below stay identity.
		/// </summary>
		public ConstructionCurve(Curve curve)
			{
			if(curve == null)
				throw new ArgumentNullException(nameof(curve));
			if(curve.GetCurveType() == CurveType.line || curve.GetCurveType() == CurveType.line_seg)
				throw new ArgumentException("Incompatible curve type",nameof(curve));

			Segment = null;
			DefiningCurve = curve;
			}

		public double GetLength()
			{
			return Segment.GetLength();
			}

		public Point GetStartPoint()
			{
			var matrix = Matrix.Identity;
			if (Segment != null)
				matrix = Segment.GetSketch().SketchToGlobalTransform;
			return DefiningCurve.EvaluatePosition(this.GetBounds().UMin).Transform(matrix);
			}

		public Vector GetTangentInStart()
			{
			var matrix = Matrix.Identity;
			if (Segment != null)
				{
				var sketch = Segment.GetSketch();
				// For a 3D sketch the tangent is used untransformed and only a 2D sketch's
				// transform is applied, whereas GetStartPoint applies the sketch transform in both
				// cases.
				matrix = sketch.Is3D ? Matrix.Identity : sketch.SketchToGlobalTransform;
				}
			return DefiningCurve.EvaluateTangent(this.GetBounds().UMin).Transform(matrix);
			}

		public Sketch GetSketch()
			{
			return Segment?.GetSketch();
			}

		public PersistReference GetPersistReference()
			{
			return PersistReference.Create(Segment);
			}

		public void RecreateInSketch(Sketch sketch, Matrix curveTransform)
			{
			var doc = Solidworks.ActiveDoc;
			var asm = Solidworks.ActiveAssembly;
			var selData = SelectionManager.CreateSelectData(512);
			var sketchManager = doc.GetSketchManager();

			// Editing goes through the owning component: it is selected and opened for in-context
			// editing, and only then is the sketch entered.
			var comp = sketch.ToFeature().GetComponentOfEntity();
			comp.SelectStrict(false, selData);
			asm.EditSelectedPart();
			sketchManager.EditSketch(sketch);

			SelectionManager.ClearSelection();
			// Selection short-circuits: once one Select returns false, the remaining segments are
			// not selected and so survive the delete below.
			sketch.GetSketchSegments().Aggregate(true, (acc, next) => acc && next.Select(true, selData));

			doc.DeleteSelection(true,true);

			// With AddToDB on, the spline is written straight into the sketch without snapping to
			// existing geometry.
			sketchManager.AddToDB = true;

			var type = DefiningCurve.GetCurveType();

			var bounds = this.GetBounds();
			
			// A segment may cover only part of its curve, so the curve is trimmed to the points at
			// the segment's bounds before conversion; a bare curve is used whole.
			var dcurve = Segment != null
				? DefiningCurve.TrimmCurve(Segment.EvaluatePosition(bounds.UMin), Segment.EvaluatePosition(bounds.UMax))
				: DefiningCurve;
			// The B-spline data is moved by curveTransform before the spline is created, so the
			// caller decides where the curve lands in the target sketch.
			var paramData = (dcurve.GetBCurveParams(false,true,false,false)).Transform(curveTransform);

			sketchManager.CreateSplinesByParameterData(paramData);

			sketchManager.AddToDB = false;
			// Closes the sketch and returns from part editing to the assembly, undoing the steps
			// at the start.
			sketchManager.InsertSketch(true);
			asm.EditActiveAssembly();
			}

		public Vector GetTangent(double parameter)
			{
			return DefiningCurve.EvaluateTangent(parameter);
			}

		public Point GetPoint(double parameter)
			{
			return DefiningCurve.EvaluatePosition(parameter);
			}

		public Curve.CurveBounds GetBounds()
			{
			if(Segment == null)
				return DefiningCurve.GetBounds();
			return Segment.GetBounds();
			}

		}
	}
