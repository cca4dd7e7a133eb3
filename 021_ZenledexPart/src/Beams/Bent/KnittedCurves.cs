/*
 * Chains sketch segments end to end into one ordered list of curves, starting from a pivot segment
 * and growing at either end. Segments are matched by their endpoints within 1e-6 and reversed
 * where needed, so the stored curves all run in one direction from StartPoint to EndPoint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Sketches;

namespace Zenledex.Part.Beams.Bent
	{
	public class KnittedCurves
		{
		private List<Curve> curves { get; set; }
		
		public Point StartPoint { get; private set; }
		public Point EndPoint { get; private set; }


		/// <summary>
		/// Because curves are reversed to run start to end, the first curve's tangent at its lower
		/// bound points along the chain away from StartPoint.
		/// </summary>
		public Vector GetTangentInStart()
			{
			var curve = curves.First();
			return curve.EvaluateTangent(curve.GetBounds().UMin);
			}


		/// <summary>
		/// Points and text cannot form a path; unlike in ConstructionCurve, ellipses are allowed.
		/// </summary>
		public static bool CheckSegment(SketchSegment sketchSegment)
			{
			if(sketchSegment == null)
				return false;
			var type = sketchSegment.GetSegmentType();
			if (type == SegmentType.swSketchPOINT ||
			    type == SegmentType.swSketchTEXT)
				return false;
			return true;
			}

		public KnittedCurves(SketchSegment pivotalSegment, List<SketchSegment> segments)
			{
			if(pivotalSegment == null)
				throw new ArgumentNullException(nameof(pivotalSegment));
			if(segments == null)
				throw new ArgumentNullException(nameof(segments));

			if(!CheckSegment(pivotalSegment) || !segments.Aggregate(true, (acc,next) => acc && CheckSegment(next)))
				throw new ArgumentException("Incompatible segment type");

			// Example with pivot (0,0)-(1,0): the segment (0,0)-(0,1) starts at StartPoint, so it
			// is reversed to (0,1)-(0,0), its end meets StartPoint, and it is prepended with
			// StartPoint becoming (0,1). The segment (1,0)-(1,1) is appended and EndPoint becomes
			// (1,1).
			bool TryAddCurve(SketchSegment segment)
				{
			
				var curve = segment.GetCurve();
				var bounds = curve.GetBounds();
				// A curve that touches the chain with the wrong end is flipped, so that its start
				// can join EndPoint or its end can join StartPoint.
				if (curve.EvaluatePosition(bounds.UMin).DistanceTo(StartPoint) < 0.000001 ||
				    curve.EvaluatePosition(bounds.UMax).DistanceTo(EndPoint) < 0.000001)
					{
					curve = curve.ReverseCurve();
					bounds = curve.GetBounds();
					}

				if (curve.EvaluatePosition(bounds.UMin).DistanceTo(EndPoint) < 0.000001)
					{
					curves.Add(curve);
					EndPoint = curve.EvaluatePosition(bounds.UMax);
					return true;
					}

				if (curve.EvaluatePosition(bounds.UMax).DistanceTo(StartPoint) < 0.000001)
					{
					curves.Insert(0,curve);
					StartPoint = curve.EvaluatePosition(bounds.UMin);
					return true;
					}
				return false;
				}



			var pivotalCurve = pivotalSegment.GetCurve();
			curves = new List<Curve> { pivotalCurve };

			StartPoint = pivotalCurve.EvaluatePosition(pivotalCurve.GetBounds().UMin);
			EndPoint = pivotalCurve.EvaluatePosition(pivotalCurve.GetBounds().UMax);

			// The caller's list is consumed. Each pass removes the first segment that joins and
			// rescans from the start, because the chain's ends have moved. A pass where no segment
			// touches either end throws, and an empty list leaves just the pivot.
			while (segments.Count > 0)
				{
				var removed = false;
				for (var i = 0; i < segments.Count; i++)
					{
					if (TryAddCurve(segments[i]))
						{
						segments.RemoveAt(i);
						removed = true;
						break;
						}
					}
				if(!removed)
					throw new ArgumentException("Could not create a complete path from all segments");
				}
			
			}
		}
	}
