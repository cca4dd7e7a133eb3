/*
 * Wraps a CAD edge whose curve is a circle and reads its center, axis and radius from the curve's
 * circle parameters. The constructor rejects any other curve. Center and axis are mapped through
 * the owning component's transform when that component exists and is not the root. Radius is
 * returned as read.
 */
using System;
using System.Runtime.InteropServices;
using Zenledex.Core.ModelObjects;
namespace Zenledex.Core.Sw
{
	public class ArcEdge : Edge, IArcEdge
	{
		internal ArcEdge(SolidWorks.Interop.sldworks.Edge apiEdge, ModelDoc context) : base(apiEdge, context, Enums.ObjectType.ArcEdge)
		{
			try
			{
				// The curve was captured by the Edge base constructor. A non-circular curve throws
				// ArgumentException, and that exception is not converted by the catch below.
				if (!this.ApiCurve.IsCircle())
				{
					throw new ArgumentException("The edge is not an arc.");
				}
			}
			catch (ExternalException ex)
			{
				throw new Exceptions.CadInteropException(ex);
			}
		}

		private double[] GetParams()
		{
			try
			{
				dynamic circleParams = this.ApiCurve.CircleParams;
				double[] array = circleParams;
				// Indexes 0 to 6 are read below, so fewer than seven values counts as a failed
				// call.
				if (array.Length < 7)
				{
					throw new Exceptions.CadCallException(Internal.Functions.GetFullMemberName(this.ApiCurve, "CircleParams"));
				}
				return array;
			}
			catch (ExternalException ex)
			{
				throw new Exceptions.CadInteropException(ex);
			}
		}

		public Numerics.Vector GetAxis()
		{
			IComponent c = this.GetComponent();
			// Without a component, or for the root, the identity matrix leaves the axis unchanged.
			Numerics.Matrix m = ((c != null) && !c.IsRoot()) ? c.GetTransform() : Numerics.Matrix.Identity;
			double[] axis = this.GetParams();
			
			return new Numerics.Vector(axis[3], axis[4], axis[5]).Transform(m);
		}

		public Numerics.Point GetCenter()
		{
			IComponent c = this.GetComponent();
			Numerics.Matrix m = ((c != null) && !c.IsRoot()) ? c.GetTransform() : Numerics.Matrix.Identity;
			var c3 = this.GetParams();
			return new Numerics.Point(c3[0], c3[1], c3[2]).Transform(m);
		}

		/// <summary>
		/// The radius is a length, so no transform is applied.
		/// </summary>
		public double GetRadius() => this.GetParams()[6];
	}
}
