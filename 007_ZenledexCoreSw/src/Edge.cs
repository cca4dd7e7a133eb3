using System;
using System.Runtime.InteropServices;
using SolidWorks.Interop.sldworks;
namespace Zenledex.Core.Sw
{
	using Zenledex.Core.ModelObjects;

	/// <summary>
	/// Base for edge wrappers; the curve is fetched once at construction so subclasses can test and
	/// read it.
	/// </summary>
	public abstract class Edge : ModelObject, IEdge
	{
		internal SolidWorks.Interop.sldworks.Edge ApiEdge { get; }

		internal Curve ApiCurve { get; }

		internal Edge(SolidWorks.Interop.sldworks.Edge apiEdge, ModelDoc context, Enums.ObjectType type) : base(apiEdge, context, type)
		{
			this.ApiEdge = (apiEdge ?? throw new ArgumentNullException(nameof(apiEdge)));
			this.ApiCurve = apiEdge.GetCurve();
		}

		protected IComponent? GetComponent()
		{
			try
			{
				Entity entity = (Entity)this.ApiEdge;
				// An edge outside any component yields null, which callers treat as needing no
				// transform.
				Component2 apiComponent = entity.GetComponent();
				return (apiComponent == null) ? null : new Component(apiComponent, this.Context);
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
			Component c = (Component)component;
			try
			{
				// No corresponding edge in the component returns null; a found edge of an
				// unsupported type throws.
				SolidWorks.Interop.sldworks.Edge e2 = c.ApiComponent.GetCorrespondingEntity(this.ApiEdge);
				if (e2 == null)
				{
					return null;
				}
				return new Internal.SwObject(e2, c.Context) { ThrowUnsupported = true }.GetObject();
			}
			catch (ExternalException ex)
			{
				throw new Exceptions.CadInteropException(ex);
			}
		}
	}
}
