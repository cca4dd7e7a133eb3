/*
 * Wraps a CAD body and offers a copy, its faces, edges and vertices as library objects, geometric
 * queries, selection, and lookup of the matching body inside an assembly component. Each API call
 * sits in a try block that turns COM ExternalException into CadInteropException. A null or false
 * result from the API becomes CadCallException, except where a missing result is returned as null.
 * Returned objects share this body's ModelDoc context, except that the copy gets the context's
 * Instance and assembly lookups get the component's context.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using SolidWorks.Interop.sldworks;
namespace Zenledex.Core.Sw
{
	using Zenledex.Core.ModelObjects;

	public class Body : ModelObject, IBody
	{
		internal Body2 ApiBody { get; }

		/// <summary>
		/// The null check runs once the base constructor has received apiBody; a null body ends in
		/// ArgumentNullException.
		/// </summary>
		internal Body(Body2 apiBody, ModelDoc context) : base(apiBody, context, Enums.ObjectType.Body) => this.ApiBody = (apiBody ?? throw new ArgumentNullException(nameof(apiBody)));

		public TmpBody GetCopy()
		{
			try
			{
				// A null copy counts as a failed call. The copy is wrapped as TmpBody with the
				// context's Instance rather than the document.
				Body2 b2 = this.ApiBody.Copy();
				if (b2 == null)
				{
					throw new Exceptions.CadCallException(Internal.Functions.GetFullMemberName(this.ApiBody, "Copy"));
				}
				return new TmpBody(b2, this.Context.Instance);
			}
			catch (ExternalException ex)
			{
				throw new Exceptions.CadInteropException(ex);
			}
		}

		public IFace[] GetFaces()
		{
			try
			{
				// A null face list is treated as empty. ThrowUnsupported is false, so objects that
				// GetObject resolves to null are filtered out rather than raising an error.
				return ((object[])(this.ApiBody.GetFaces() ?? Array.Empty<object>())).Select(o => new Internal.SwObject(o, this.Context) { ThrowUnsupported = false }).Select(o => (Face)o.GetObject()).Where(o => o != null).ToArray();
			}
			catch (ExternalException ex)
			{
				throw new Exceptions.CadInteropException(ex);
			}
		}

		public IEdge[] GetEdges()
		{
			try
			{
				// This follows the same pattern as GetFaces, with each result cast to IEdge.
				return ((object[])(this.ApiBody.GetEdges() ?? Array.Empty<object>())).Select(o => new Internal.SwObject(o, this.Context) { ThrowUnsupported = false }).Select(o => (IEdge)o.GetObject()).Where(o => o != null).ToArray();
			}
			catch (ExternalException ex)
			{
				throw new Exceptions.CadInteropException(ex);
			}
		}

		public IVertex[] GetVertices()
		{
			try
			{
				// Unlike faces and edges, vertices are wrapped directly as Vertex, with no
				// SwObject dispatch and no null filter.
				return ((object[])(this.ApiBody.GetVertices() ?? Array.Empty<object>())).Select(o => (IVertex)new Vertex((SolidWorks.Interop.sldworks.Vertex)o, this.Context)).ToArray();
			}
			catch (ExternalException ex)
			{
				throw new Exceptions.CadInteropException(ex);
			}
		}

		public Numerics.Point GetExtremePoint(Numerics.Vector direction)
		{
			try
			{
				// A false return means no extreme point was found and throws. The direction
				// components are passed without normalizing.
				if (!this.ApiBody.GetExtremePoint(direction.X, direction.Y, direction.Z, out double x, out double y, out double z))
				{
					throw new Exceptions.CadCallException(Internal.Functions.GetFullMemberName(this.ApiBody, "GetExtremePoint"));
				}
				return new Numerics.Point(x, y, z);
			}
			catch (ExternalException ex)
			{
				throw new Exceptions.CadInteropException(ex);
			}
		}

		public (Numerics.Point, Numerics.Point) GetBox()
		{
			try
			{
				// The box holds the lower corner in 0 to 2 and the upper corner in 3 to 5.
				double[] box = this.ApiBody.GetBodyBox();
				// Six values are indexed below, so a null or shorter array counts as a failed
				// call.
				if (box == null || box.Length < 6)
				{
					throw new Exceptions.CadCallException(Internal.Functions.GetFullMemberName(this.ApiBody, "GetBodyBox"));
				}
				return (new Numerics.Point(box[0], box[1], box[2]), new Numerics.Point(box[3], box[4], box[5]));
			}
			catch (ExternalException ex)
			{
				throw new Exceptions.CadInteropException(ex);
			}
		}

		public Numerics.Matrix? GetCoincidenceTransform(IBody otherBody)
		{
			if (otherBody == null)
			{
				throw new ArgumentNullException(nameof(otherBody));
			}
			// A body from another IBody implementation has no API body to compare, so the result
			// is null rather than an error.
			if (!(otherBody is Body other))
			{
				return null;
			}
			try
			{
				MathTransform transform;
				// A false result yields a null Matrix?; a true result converts the returned
				// MathTransform through SwMatrix.
				return this.ApiBody.GetCoincidenceTransform2(other.ApiBody, out transform) ? new Internal.SwMatrix(transform).Matrix : new Numerics.Matrix?();
			}
			catch (ExternalException ex)
			{
				throw new Exceptions.CadInteropException(ex);
			}
		}
		
		public override void Select(int mark, bool append)
		{
			// The mark must be zero or a single bit. For example, 4 & 3 = 0 passes, while 6 & 5 =
			// 4 throws.
			if ((mark & (mark - 1)) != 0)
			{
				throw new ArgumentOutOfRangeException(nameof(mark));
			}
			// The selection manager is fetched outside the try block, so its exceptions are not
			// converted.
			SelectionMgr selMgr = this.Context.GetSelectionManager();
			try
			{
				SelectData selData = selMgr.CreateSelectData();
				if (selData == null)
				{
					throw new Exceptions.CadCallException(Internal.Functions.GetFullMemberName(selMgr, "CreateSelectData"));
				}
				selData.Mark = mark;
				if (!this.ApiBody.Select2(append, selData))
				{
					throw new Exceptions.CadCallException(Internal.Functions.GetFullMemberName(this.ApiBody, "Select2"));
				}
			}
			catch (ExternalException ex)
			{
				throw new Exceptions.CadInteropException(ex);
			}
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
				// A null result means the component has no corresponding body, and it returns
				// null. ThrowUnsupported is true, so a found body of an unhandled kind raises an
				// error instead.
				Body2 b2 = c.ApiComponent.GetCorresponding(this.ApiBody);
				if (b2 == null)
				{
					return null;
				}
				return (IModelObject)new Internal.SwObject(b2, c.Context) { ThrowUnsupported = true }.GetObject();
			}
			catch (ExternalException ex)
			{
				throw new Exceptions.CadInteropException(ex);
			}
		}
	}
}
