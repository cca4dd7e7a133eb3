using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Sketches;
using Body2 = SolidWorks.Interop.sldworks.Body2;
using Entity = SolidWorks.Interop.sldworks.Entity;
using Face2 = SolidWorks.Interop.sldworks.Face2;
using Loop2 = SolidWorks.Interop.sldworks.Loop2;
using SwSurface = SolidWorks.Interop.sldworks.Surface;

namespace Zenledex.Core.Wrapper.Entities
{
	/// <summary>
	/// A face is a two-dimensional, closed, bounded area on the boundary of a body
	/// </summary>
	public sealed class Face : EntityBase, IWrapper, IHasConverter<Face>, IXmlSerializable
	{
		#region Data
		internal static IConverter<Face> Converter { get; } = new WrapperConverter<Face2, Face>();

		public Face2 SwFace { get; private set; }

		object IWrapper.Data
		{
			get
			{
				return this.SwFace;
			}

			set
			{
				// Prefer the safe entity of the incoming object, so the wrapper survives rebuilds;
				// if none is returned, the raw value is stored as a Face2.
				this.SwFace = (Face2)((Entity)value).GetSafeEntity() ?? (Face2)value;
			}
		}

		public Face2 GetInstance()
		{
			return this.SwFace;
		}

		IConverter<Face> IHasConverter<Face>.GetConverter()
		{
			return Face.Converter;
		}

		public override Entity GetEntity()
		{
			return (Entity)this.SwFace;
		}

		#endregion

		public Vector Normal
		{
			get
			{
				// The API returns the normal as a three-element array.
				dynamic result = this.SwFace.Normal;
				return new Vector(result[0], result[1], result[2]);
			}
		}

		public double Area => this.SwFace.GetArea();

		public Surface GetSurface()
		{
			return Surface.Convert((SwSurface)this.SwFace.GetSurface());
		}

		public IEnumerable<Edge> GetEdges()
		{
			return Edge.Converter.Convert((object[])this.SwFace.GetEdges());
		}

		public Loop GetFirstLoop()
		{
			return Loop.Converter.Convert((Loop2)this.SwFace.GetFirstLoop());
		}

		public (Point, Point) GetBox(bool global = true)
		{
			// The six values are the first corner's x, y, z followed by the second corner's.
			double[] result = this.SwFace.GetBox();
			var p0 = new Point(result[0], result[1], result[2]);
			var p1 = new Point(result[3], result[4], result[5]);

			// Both corners are moved by the component transform, which is read once per corner.
			if (global)
				return (p0.Transform(this.GetComponentOfEntity().Transform), p1.Transform(this.GetComponentOfEntity().Transform));

			return (p0, p1);
		}

		/// <summary>
		/// Gets the nearest point on this face, in the direction of the supplied vector
		/// 
		/// In part, this method is only useful for planar faces.
		/// 
		/// </summary>
		/// <param name="point">A point located outside this face</param>
		/// <param name="direction">A vector to use for the projection</param>
		public Point GetProjectedPointOnSurface(Point point, Vector direction)
		{
			var result = ((SwSurface)this.SwFace.GetSurface()).GetProjectedPointOn(point.ToMathPoint(), direction.ToMathVector());

			if (result == null)
			{
				// If the projection fails, the input point comes back unchanged.
				return point;
			}

			return result.ToPoint();
		}

		/// <summary>
		/// Gets the loops (contours, linear or circular)
		/// 
		/// The first loop returned is the outer loop, all further loops are inner.
		/// 
		/// </summary>
		public IEnumerable<Loop> GetLoops()
		{
			// The result is converted in the order the API supplies it, so the outer loop comes
			// first.
			return Loop.Converter.Convert((object[])this.SwFace.GetLoops());
		}

		public float[] GetTessNorms()
		{
			return this.SwFace.GetTessNorms();
		}

		public Body GetBody()
		{
			return Body.Converter.Convert((Body2)this.SwFace.GetBody());
		}

		public void Highlight(bool state)
		{
			this.SwFace.Highlight(state);
		}

		#region Parametric Space
		/// <summary>
		/// Evaluates the Point and Vector at the parameterization coordinates
		/// 
		/// Note that the Vector of a planar surface may not be normalized
		/// 
		/// </summary>
		public (Point, Vector) Evaluate(double u, double v)
		{
			var surf = this.SwFace.GetSurface();
			dynamic result = surf.Evaluate(u, v, 0, 0);

			if (result == null)
			{
				// If evaluation returns nothing, a fixed origin and vector pair is returned
				// instead of throwing.
				return (Point.Zero, Vector.One);
			}

			Point point = new Point(result[0], result[1], result[2]);
			Vector vector = new Vector(result[3], result[4], result[5]);

			return (point, vector);
		}

		/// <remarks>
		/// For a planar face, this method only returns the face normal.
		/// Note that it may not be normalized.
		/// </remarks>
		public Vector EvaluateAtPoint(Point point)
		{
			var surf = this.SwFace.GetSurface();
			dynamic result = surf.EvaluateAtPoint(point.X, point.Y, point.Z);

			return new Vector(result[0], result[1], result[2]);
		}

		/// <summary>
		/// Linearly remaps a value from [fromMin, fromMax] onto [toMin, toMax]. Mapping 0.25 from
		/// 0..1 onto 10..30 gives 15. If fromMax equals fromMin, the division yields NaN or
		/// Infinity, since these are doubles.
		/// </summary>
		private static double Map(double from, double fromMin, double toMin, double fromMax, double toMax)
		{
			var oldDifference = from - fromMin;
			var oldRange = fromMax - fromMin;
			var factor = oldDifference / oldRange;
			var nextRange = toMax - toMin;

			return nextRange * factor + toMin;
		}

		public (double, double) ReverseEvaluate(Point point)
		{
			var surf = this.SwFace.GetSurface();
			dynamic result = surf.ReverseEvaluate(point.X, point.Y, point.Z);

			if (result == null)
			{
				var bounds = this.GetBounds();
				// When reverse evaluation yields nothing, the midpoint of the UV bounds is
				// returned. For example, u bounds 0..4 and v bounds 2..6 give (2, 4).
				return (Map(0.5d, 0, bounds.uMin, 1, bounds.uMax), Map(0.5d, 0, bounds.vMin, 1, bounds.vMax));
			}

			return (result[0], result[1]);
		}

		public FaceBounds GetBounds()
		{
			dynamic result = this.SwFace.GetUVBounds();
			return new FaceBounds(result[0], result[1], result[2], result[3]);
		}
		#endregion

		/// <summary>
		/// Gets the centroid of this face, based the parent loops
		/// Note that this usually yields a relevant result only with comparably simple faces.
		/// </summary>
		public Point? GetCentroid(bool global = true)
		{
			// We need a planar face to proceed
			if (!this.GetSurface().IsPlane)
			{
				return null;
			}

			// First throws if no loop reports itself as outer.
			var outer = this.GetLoops().First(loop => loop.IsOuter());
			var vertices = outer.GetVerticesAsPoints();

			// We've got no luck with the vertices (might be hidden in dismissed surfaces or something),
			// get another representative by using an Edge and its Curve params
			if (vertices.Count() == 0)
			{
				// The first circular or elliptical edge found decides the result; other edge types
				// are skipped, and null is returned if none match.
				foreach (var edge in outer.GetEdges())
				{
					var curve = edge.GetCurve();

					if (curve.IsCircle)
					{
						var circleCenter = curve.GetCircleParams().Item1;

						if (global)
						{
							circleCenter = circleCenter.Transform(this.GetComponentOfEntity().Transform);
						}

						return circleCenter;
					}
					else if (curve.IsEllipse)
					{
						// Item1 of the ellipse parameters is returned as the representative point.
						var foci = curve.GetEllipseParams().Item1;

						if (global)
						{
							foci = foci.Transform(this.GetComponentOfEntity().Transform);
						}

						return foci;
					}
				}

				return null;
			}

			// The result is the plain average of the outer loop's vertices, not an area centroid.
			// For example, (0,0,0), (2,0,0), (2,2,0) and (0,2,0) give (1,1,0). Aggregate is safe
			// here because the empty case returned above.
			var centerVector = vertices.Select(point => point.ToVector()).Aggregate((acc, next) => acc.Add(next));
			centerVector = centerVector.Scale(1 / (double)vertices.Count());

			var center = centerVector.ToPoint();
			var component = this.GetComponentOfEntity();

			if (global)
			{
				// A missing component is an error only when global coordinates are requested;
				// local results need no component.
				if (component == null)
					throw new InvalidOperationException("Could not retrieve component from entity");

				center = center.Transform(this.GetComponentOfEntity().Transform);
			}

			return center;
		}

		/// <summary>
		/// Gets the underlying plane from a planar surface
		/// </summary>
		public Plane GetPlane(bool global = true)
		{
			var surf = this.GetSurface();

			if (!surf.IsPlane)
			{
				throw new InvalidOperationException("This face is not planar.");
			}

			var normal = this.Normal;
			var point = surf.GetPlane().Point;
			var component = this.GetComponentOfEntity();

			// Without a component, the plane stays in local coordinates even when global is
			// requested.
			if (component != null && global)
			{
				normal = normal.Transform(component.Transform);
				point = point.Transform(component.Transform);
			}

			return new Plane(point, normal);
		}

		public Feature GetFeature()
		{
			return SwConverter.Convert<Feature>(this.SwFace.GetFeature());
		}

		public Point GetClostestPoint(Point input)
		{
			dynamic result = this.SwFace.GetClosestPointOn(input.X, input.Y, input.Z);

			return new Point(result[0], result[1], result[2]);
		}

		/// <summary>
		/// Projects the contours of this face onto another face, using a mapping function that
		/// consumes each loop
		/// </summary>
		public Sketch ProjectContours(Face targetFace, Func<Loop, IEnumerable<SketchSegment>> ContourMapping)
		{
			if (!Solidworks.ActiveDoc.IsAssemblyDoc)
				throw new InvalidOperationException("Operation can only be performed in an assembly context");

			if (targetFace == null)
				throw new ArgumentNullException(nameof(targetFace));

			if (ContourMapping == null)
				throw new ArgumentNullException(nameof(ContourMapping));

			var baseDoc = Solidworks.ActiveDoc;
			var assembly = (AssemblyDoc)baseDoc;
			var component = targetFace.GetComponentOfEntity();
			var sketchManager = baseDoc.GetSketchManager();
			var selectData = SelectionManager.CreateSelectData(SelectionManager.TempSelectionMark);

			// Edit to the source Component
			component.SelectStrict(append: false, selectData: selectData);
			// The component must be in edit mode before the face is selected, so the sketch is
			// created inside that part and not in the assembly.
			assembly.EditSelectedPart();

			// Insert the sketch using the target face as a base plane
			targetFace.SelectStrict(append: false, selectData: selectData);
			// With AddToDB set, segments created by the mapping go straight into the sketch
			// without snapping or inference. It is reset after the sketch closes.
			sketchManager.AddToDB = true;
			sketchManager.InsertSketch(UpdateEditRebuild: true);
			// The sketch is captured while it is still active, before the mapping adds to it.
			var projectedSketch = sketchManager.ActiveSketch;

			// Now the inner edges defining the contours are used to create curve segments, using a strategy
			foreach (var loop in GetLoops().Where(loop => !loop.IsOuter()))
			{
				// The returned segments are not collected; the mapping is expected to create
				// geometry in the active sketch as a side effect. Only inner loops are mapped.
				ContourMapping(loop);
			}

			// Normally not required now, but the current sketch has been modified so we
			// want it to be up to date - in case the user had picked something from the sketch, edge, ...
			sketchManager.InsertSketch(UpdateEditRebuild: true);
			sketchManager.AddToDB = false;

			// Switch back to the assembly context
			assembly.EditActiveAssembly();

			return projectedSketch;
		}

		/// <summary>
		/// Works like <b>ProjectContours(Face, Func)</b> but instead uses the passed faces
		/// as sources and the current face as its target.
		/// 
		/// The underlying component of <b>this</b> face will be edited at this place.
		/// </summary>
		public Sketch ProjectContoursOntoSelf(IEnumerable<Face> sources, Func<Loop, IEnumerable<SketchSegment>> contourMapping)
		{
			if (!Solidworks.ActiveDoc.IsAssemblyDoc)
				throw new InvalidOperationException("Operation can only be performed in an assembly context");

			if (sources == null)
				throw new ArgumentNullException(nameof(sources));

			if (contourMapping == null)
				throw new ArgumentNullException(nameof(contourMapping));

			var baseDoc = Solidworks.ActiveDoc;
			var assembly = (AssemblyDoc)baseDoc;
			var component = this.GetComponentOfEntity();
			var sketchManager = baseDoc.GetSketchManager();
			var selectData = SelectionManager.CreateSelectData(SelectionManager.TempSelectionMark);

			// Edit to the target Component
			component.SelectStrict(append: false, selectData: selectData);
			// The component selection is replaced, not appended, when the face is selected next.
			assembly.EditSelectedPart();

			// Insert the sketch using the target face as a base plane
			this.SelectStrict(append: false, selectData: selectData);
			sketchManager.AddToDB = true;
			sketchManager.InsertSketch(UpdateEditRebuild: true);
			var projectedSketch = sketchManager.ActiveSketch;

			// Now the inner edges defining the contours are used to create curve segments, using a strategy
			foreach (var source in sources)
			{
				// Sources are processed in enumeration order, and only their inner loops are
				// mapped onto this face's sketch.
				foreach (var loop in source.GetLoops().Where(loop => !loop.IsOuter()))
				{
					contourMapping(loop);
				}
			}

			// Normally not required now, but the current sketch has been modified so we
			// want it to be up to date - in case the user had picked something from the sketch, edge, ...
			sketchManager.InsertSketch(UpdateEditRebuild: true);
			// Mirrors the reset in ProjectContours so later sketch edits use normal inference
			// again.
			sketchManager.AddToDB = false;

			// Switch back to the assembly context
			assembly.EditActiveAssembly();

			return projectedSketch;
		}

		#region ISafeable implementation
		public override void MakeSafeEntity()
		{
			if (!this.IsSafe)
			{
				// This runs only when not already safe, so repeated calls do not fetch the safe
				// entity again.
				var safeEntity = ((Entity)this.SwFace).GetSafeEntity();

				this.SwFace = (Face2)safeEntity;
			}
		}
		#endregion

		#region IXmlSerializable implementation
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(System.Xml.XmlReader reader)
		{
			reader.MoveToContent();

			// The face is stored as a hex-encoded persist reference in the "Face" attribute. It is
			// resolved back to a live entity, and only its Face2 is kept.
			var entityRef = PersistReference.FromHexString(reader.GetAttribute("Face"));
			var deserialized = entityRef.GetObject<Face>();

			this.SwFace = deserialized.SwFace;

			reader.Skip();
		}

		public void WriteXml(System.Xml.XmlWriter writer)
		{
			// Writes the same attribute name that ReadXml reads; both must stay in step.
			writer.WriteAttributeString("Face", PersistReference.Create((IWrapper)this).ToHexString());
		}
		#endregion
	}
}
