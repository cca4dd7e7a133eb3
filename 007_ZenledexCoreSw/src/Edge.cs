/*
 * Forms the abstract base for edge wrappers, keeping the API edge and its curve for subclasses
 * such as ArcEdge and EllipseEdge. It evaluates points and tangents by curve parameter and maps
 * them into assembly space through the owning component's transform. It also returns parameter
 * bounds, end vertices, adjacent faces, the owning body, attributes and the matching edge in an
 * assembly component. The component is looked up again on every call, so nothing about placement
 * is cached. Most API calls convert COM ExternalException into CadInteropException.
 */
using System;
using System.Runtime.InteropServices;
using SolidWorks.Interop.sldworks;
namespace Zenledex.Core.Sw
{
	using Zenledex.Core.ModelObjects;

	public abstract class Edge : ModelObject, IEdge
	{
		internal SolidWorks.Interop.sldworks.Edge ApiEdge { get; }

		internal SolidWorks.Interop.sldworks.Curve ApiCurve { get; }

		internal Edge(SolidWorks.Interop.sldworks.Edge apiEdge, ModelDoc context, Enums.ObjectType type) : base(apiEdge, context, type)
		{
			this.ApiEdge = (apiEdge ?? throw new ArgumentNullException(nameof(apiEdge)));
			// The curve is fetched once here; subclass constructors check its type before use.
			this.ApiCurve = apiEdge.GetCurve();
		}

		protected IComponent? GetComponent()
		{
			try
			{
				Entity entity = (Entity)this.ApiEdge;
				Component2 apiComponent = entity.GetComponent();
				// A new Component wrapper is built on each call, and null means the edge belongs
				// to no component.
				return (apiComponent == null) ? null : new Component(apiComponent, this.Context);
			}
			catch (ExternalException ex)
			{
				throw new Exceptions.CadInteropException(ex);
			}
		}

		/// <summary>
		/// Selection is delegated to the shared entity helper.
		/// </summary>
		public override void Select(int mark, bool append) => Internal.Functions.SelectEntity(this, mark, append);

		// Edge geometry is in the component's own space; non-root components map it into assembly space.
		protected Numerics.Matrix GetTransform()
		{
			IComponent c = this.GetComponent();
			return ((c != null) && !c.IsRoot()) ? c.GetTransform() : Numerics.Matrix.Identity;
		}

		private double[] Evaluate(double u)
		{
			try
			{
				double[] data = this.ApiEdge.Evaluate2(u, 1);
				// Points use indexes 0 to 2 and tangents use 3 to 5, so a null or shorter result
				// counts as a failed call.
				if (data == null || data.Length < 6)
				{
					throw new Exceptions.CadCallException(Internal.Functions.GetFullMemberName(this.ApiEdge, "Evaluate2"));
				}
				return data;
			}
			catch (ExternalException ex)
			{
				throw new Exceptions.CadInteropException(ex);
			}
		}

		public (double, double) GetUBounds()
		{
			try
			{
				// A null parameter block throws; the bounds are then cast to double.
				CurveParamData data = this.ApiEdge.GetCurveParams3() ?? throw new Exceptions.CadCallException(Internal.Functions.GetFullMemberName(this.ApiEdge, "GetCurveParams3"));
				return ((double)data.UMinValue, (double)data.UMaxValue);
			}
			catch (ExternalException ex)
			{
				throw new Exceptions.CadInteropException(ex);
			}
		}

		public Numerics.Point EvaluatePoint(double u)
		{
			double[] d = this.Evaluate(u);
			return new Numerics.Point(d[0], d[1], d[2]).Transform(this.GetTransform());
		}

		public Numerics.Vector EvaluateTangent(double u)
		{
			double[] d = this.Evaluate(u);
			// The tangent goes through the same matrix as points but as a Vector.
			return new Numerics.Vector(d[3], d[4], d[5]).Transform(this.GetTransform());
		}

		public (Numerics.Point, Numerics.Point) GetPoints()
		{
			(double uMin, double uMax) = this.GetUBounds();
			// Each end costs one evaluation and one component lookup.
			return (this.EvaluatePoint(uMin), this.EvaluatePoint(uMax));
		}

		public (IVertex, IVertex) GetVertices()
		{
			try
			{
				// A closed edge has no vertices; its ends are null.
				object start = this.ApiEdge.GetStartVertex();
				object end = this.ApiEdge.GetEndVertex();
				return (start == null ? null : new Vertex((SolidWorks.Interop.sldworks.Vertex)start, this.Context), end == null ? null : new Vertex((SolidWorks.Interop.sldworks.Vertex)end, this.Context));
			}
			catch (ExternalException ex)
			{
				throw new Exceptions.CadInteropException(ex);
			}
		}

		public (IFace, IFace) GetAdjacentFaces()
		{
			try
			{
				object[] faces = this.ApiEdge.GetTwoAdjacentFaces2() ?? Array.Empty<object>();
				// A missing index or null entry becomes null, so an edge with one face yields
				// (face, null). Faces of unhandled kinds also become null.
				IFace Wrap(int i) => (i < faces.Length && faces[i] != null) ? (IFace)new Internal.SwObject(faces[i], this.Context) { ThrowUnsupported = false }.GetObject() : null;
				return (Wrap(0), Wrap(1));
			}
			catch (ExternalException ex)
			{
				throw new Exceptions.CadInteropException(ex);
			}
		}

		public IBody GetBody()
		{
			(IFace face1, IFace face2) = this.GetAdjacentFaces();
			// The body is taken from the first non-null face; with no faces the result is null.
			return (face1 ?? face2)?.GetBody();
		}

		public IAttribute AddRefAttribute(string name) => Internal.Functions.AddRefAttribute(this, name);

		public System.Collections.Generic.IEnumerable<IAttribute> GetRefAttributes()
		{
			return Internal.Functions.GetRefAttributes(this);
		}

		public override IModelObject GetAssemblyObject(IComponent component)
		{
			if (component == null)
			{
				throw new ArgumentNullException(nameof(component));
			}
			// An IComponent that is not this library's Component throws InvalidCastException here.
			Component c = (Component)component;
			try
			{
				SolidWorks.Interop.sldworks.Edge e2 = c.ApiComponent.GetCorrespondingEntity(this.ApiEdge);
				// A null result means the component has no matching edge. A found edge of an
				// unhandled kind throws because ThrowUnsupported is true.
				if (e2 == null)
				{
					return null;
				}
				return (IModelObject)new Internal.SwObject(e2, c.Context) { ThrowUnsupported = true }.GetObject();
			}
			catch (ExternalException ex)
			{
				throw new Exceptions.CadInteropException(ex);
			}
		}
	}
}
