/*
 * Wraps a SolidWorks Loop2 so callers can walk a face boundary as wrapped edges, co-edges,
 * vertices and its face, each produced through the matching type's converter. GetContourType sorts
 * a loop by its edge geometry into a round hole, a slot-shaped long hole, an all-line contour or
 * anything else. StandardContourMapping uses that kind to redraw the loop in the active sketch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Sketches;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Wrapper.Entities
{
	/// <summary>
	/// Represents the loop entity of a face
	/// </summary>
	public sealed class Loop : EntityBase, IWrapper, IHasConverter<Loop>
	{
		internal Loop2 loop;

		#region IWrapper Interface
		object IWrapper.Data
		{
			get { return loop; }
			// Uses the entity returned by GetSafeEntity and falls back to the raw Loop2 only when
			// that call yields null.
			set { loop = (Loop2)((SolidWorks.Interop.sldworks.Entity)value).GetSafeEntity() ?? (Loop2)value; }
		}

		internal static IConverter<Loop> Converter { get; } = new WrapperConverter<Loop2, Loop>();
		IConverter<Loop> IHasConverter<Loop>.GetConverter() => Converter;
		#endregion

		/// <summary>
		/// Indicates the numbers of edges in the loop
		/// </summary>
		public int EdgeCount => GetEdgeCount();

		#region Entity Interface

		/// <inheritdoc cref="Entities.Entity.GetEntity()"/>
		public override SolidWorks.Interop.sldworks.Entity GetEntity()
		{
			return (SolidWorks.Interop.sldworks.Entity)loop;
		}

		#endregion

		/// <summary>
		/// Returns the next loop adjacent to this one
		/// </summary>
		public Loop GetNext()
		{
			return Loop.Converter.Convert((Loop2)loop.GetNext());
		}

		/// <summary>
		/// Returns number of edges in the loop
		/// </summary>
		public int GetEdgeCount()
		{
			return loop.GetEdgeCount();
		}

		/// <summary>
		/// indicates whether this is the outer loop of the face
		/// </summary>
		public bool IsOuter()
		{
			return loop.IsOuter();
		}

		/// <summary>
		/// Returns the edges of the loop
		/// </summary>
		/// <returns></returns>
		public IEnumerable<Edge> GetEdges()
		{
			return Edge.Converter.Convert((object[])loop.GetEdges());
		}

		/// <summary>
		/// Returns the co-edges of the loop
		/// </summary>
		/// <returns></returns>
		public IEnumerable<CoEdge> GetCoEdges()
		{
			return CoEdge.Converter.Convert((object[])loop.GetCoEdges());
		}

		/// <summary>
		/// Returns the face that the loop is on
		/// </summary>
		public Face GetFace()
		{
			return Face.Converter.Convert((Face2)loop.GetFace());
		}

		/// <summary>
		/// Returns the vertices of the loop
		/// </summary>
		public IEnumerable<Vertex> GetVertices()
		{
			return Vertex.Converter.Convert((object[])loop.GetVertices());
		}

		/// <summary>
		/// Returns the vertices of the loop as points
		/// </summary>
		public IEnumerable<Point> GetVerticesAsPoints()
		{
			return GetVertices().Select(x => x.GetPoint());
		}

		public enum ContourType
		{
			Hole,
			LongHole,
			LinearContour,
			Other
		}

		/// <summary>
		/// Checks run in a fixed order and the first match wins. Only IsCircle is tested, so arcs
		/// of a circle count as circles just like full circles do.
		/// </summary>
		public ContourType GetContourType()
		{
			List<Edge> edges = GetEdges().ToList();
			List<Edge> circles = edges.Where(edge => edge.GetCurve().IsCircle).ToList();
			List<Edge> lines = edges.Where(edge => edge.GetCurve().IsLine).ToList();

			if (edges.Count() == 1 && edges[0].IsFullCircle())
				return ContourType.Hole;
			
			// Edges that all lie on circles sharing one center within 1e-6 also make a Hole, for
			// example an outline split into two half-circle arcs.
			if (edges.Count == circles.Count)
			{
				Point center = circles[0].GetCurve().GetCircleParams().center;
				bool circlesAreConcentric = true;
				foreach (Edge circle in circles)
				{
					var c = circle.GetCurve().GetCircleParams();
					if (c.center.DistanceTo(center) > 1e-6)
						circlesAreConcentric = false;
				}

				if (circlesAreConcentric)
					return ContourType.Hole;
			}

			if (edges.Count() == 4)
			{
				// Four edges that are not exactly two lines and two circles are a LinearContour
				// when all four are lines, as in a rectangle, and Other otherwise.
				if (lines.Count != 2 || circles.Count != 2)
					return lines.Count == 4 ? ContourType.LinearContour : ContourType.Other;

				double identity = 1;
				// The two straight sides must be parallel: the absolute dot product of their
				// directions has to be within 1e-6 of 1, so opposite directions also pass.
				if (identity - Math.Abs(lines[0].GetCurve().GetLineParams().direction.Dot(lines[1].GetCurve().GetLineParams().direction)) > 1e-6)
					return ContourType.Other;

				// The end arcs must match in radius within 1e-6; two parallel lines capped by
				// equal arcs make a LongHole.
				if (Math.Abs(circles[0].GetCurve().GetCircleParams().radius - circles[1].GetCurve().GetCircleParams().radius) > 1e-6)
					return ContourType.Other;
				return ContourType.LongHole;
			}

			// Reached only for loops with other than four edges, so a triangle made only of lines
			// is a LinearContour.
			if(lines.Count == edges.Count)
				return ContourType.LinearContour;

			return ContourType.Other;
		}

		/// <summary>
		/// Creates segments in the active sketch as a side effect and returns them. For Other
		/// nothing is drawn and an empty sequence comes back.
		/// </summary>
		public static IEnumerable<Sketches.SketchSegment> StandardContourMapping(Loop loop, bool CenterLongHoles)
		{
			Sketches.SketchManager sketchManager = Solidworks.ActiveDoc.GetSketchManager();
			Sketches.Sketch ActiveSketch = sketchManager.ActiveSketch ?? throw new InvalidOperationException("Operation can only be performed in a sketch context");
			// Points are mapped by the face's component transform combined with the sketch's
			// global-to-sketch transform. Radii are used as read and are not transformed.
			Matrix transformation = loop.GetFace().GetComponentOfEntity().Transform.Multiply(
				ActiveSketch.GlobalToSketchTransform);
			List<Sketches.SketchSegment> segments = new List<Sketches.SketchSegment>();
			
			switch (loop.GetContourType())
			{
				case ContourType.Hole:
					// only a circle
					Edge circle = loop.GetEdges().First();
					Point center = circle.GetCurve().GetCircleParams().center.Transform(transformation);
					double radius = circle.GetCurve().GetCircleParams().radius;
					segments.Add(sketchManager.CreateCircleByRadius(center, radius));
					break;
				case ContourType.LongHole:
					if (CenterLongHoles)
					{
						var anchorCircles = loop.GetEdges().Where(edge => edge.GetCurve().IsCircle).ToArray();
						double r = anchorCircles[0].GetCurve().GetCircleParams().radius;
						Point c1 = anchorCircles[0].GetCurve().GetCircleParams().center;
						Point c2 = anchorCircles[1].GetCurve().GetCircleParams().center;
						// Takes the midpoint c1 + (c2 - c1) * 0.5; centers (0,0,0) and (10,0,0)
						// give (5,0,0). The radius comes from the first arc, which GetContourType
						// required to match the second.
						Point c = c1.Add(c2.Subtract(c1).Scale(0.5f)).Transform(transformation);
						segments.Add(sketchManager.CreateCircleByRadius(c, r));
					}
					else
					{
						// Without centering, the slot is redrawn edge by edge: the straight sides
						// as lines first, then each end arc as a tangent arc from its start vertex
						// to its end vertex.
						var lines = loop.GetEdges().Where(edge => edge.GetCurve().IsLine).ToArray();
						var arcs = loop.GetEdges().Where(edge => edge.GetCurve().IsCircle).ToArray();
						foreach (var arc in lines)
						{
							Point p1 = arc.GetStartVertex().GetPoint().Transform(transformation);
							Point p2 = arc.GetEndVertex().GetPoint().Transform(transformation);
							segments.Add(sketchManager.CreateLine(p1, p2).ToSketchSegment());
						}

						foreach (var arc in arcs)
						{
							Point p1 = arc.GetStartVertex().GetPoint().Transform(transformation);
							Point p2 = arc.GetEndVertex().GetPoint().Transform(transformation);
							segments.Add(sketchManager.CreateTangentArc(p1, p2));
						}
						
					}
					break;
				case ContourType.LinearContour:
					foreach (var line in loop.GetEdges())
					{
						Point p1 = line.GetStartVertex().GetPoint().Transform(transformation);
						Point p2 = line.GetEndVertex().GetPoint().Transform(transformation);
						segments.Add(sketchManager.CreateLine(p1, p2).ToSketchSegment());
					}
					break;
				case ContourType.Other:
					return Enumerable.Empty<Sketches.SketchSegment>();
			}
			return segments;
		}


		/// <inheritdoc cref="IEntity.MakeSafeEntity"/>
		public override void MakeSafeEntity()
		{
			// Leaves an already safe entity alone; otherwise swaps the raw loop for the safe
			// entity.
			if (IsSafe) return;
			var safeEntity = ((SolidWorks.Interop.sldworks.Entity)loop).GetSafeEntity();
			loop = (Loop2) safeEntity;
		}
	}
}
