/*
 * Takes a pivot segment and further sketch segments, joins them into one continuous chain through
 * KnittedCurves, and exposes the chain's start and end points.
 */
using System;
using System.Collections.Generic;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Sketches;

namespace Zenledex.Part.Beams.Bent
	{
	public class ConstructionSegments
		{
		private List<SketchSegment> segments { get; set; }
		private SketchSegment pivotalSegment { get; set; }

		private KnittedCurves knittedCurves { get; set; }

		public Point StartPoint
			{
			get { return knittedCurves.StartPoint; }
			}

		public Point EndPoint
			{
			get { return knittedCurves.EndPoint; }
			}


		/// <summary>
		/// Null arguments throw here. Segment types and connectivity are checked by KnittedCurves,
		/// which also empties the list passed in.
		/// </summary>
		public ConstructionSegments(SketchSegment pivotalSegment, List<SketchSegment> sketchSegments)
			{
			if(pivotalSegment == null)
				throw new ArgumentNullException(nameof(pivotalSegment));
			if(sketchSegments == null)
				throw new ArgumentNullException(nameof(sketchSegments));

			knittedCurves = new KnittedCurves(pivotalSegment,sketchSegments);
			}

		}
	}
