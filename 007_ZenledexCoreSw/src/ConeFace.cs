/*
 * Wraps a CAD face whose surface is a cone and rejects any other surface at construction. The
 * accessors index into the 11-value parameter array read through GetSurfaceParams. Origin, axis
 * and reference direction are mapped with GetComponentTransform, while radius and half angle are
 * returned as read.
 */
using System;
using System.Runtime.InteropServices;
using Zenledex.Core.ModelObjects;
namespace Zenledex.Core.Sw
{
	public class ConeFace : Face, IConeFace
	{
		internal ConeFace(SolidWorks.Interop.sldworks.Face2 apiFace, ModelDoc context) : base(apiFace, context, Enums.ObjectType.ConeFace)
		{
			try
			{
				// A non-conical surface throws ArgumentException, which the catch below does not
				// convert.
				if (!this.ApiSurface.IsCone())
				{
					throw new ArgumentException("The face is not conical.");
				}
			}
			catch (ExternalException ex)
			{
				throw new Exceptions.CadInteropException(ex);
			}
		}

		// ConeParams2: origin 0 to 2, axis 3 to 5, radius 6, half angle 7, reference direction 8 to 10.
		private double[] GetParams() => this.GetSurfaceParams(() => this.ApiSurface.ConeParams2, 11, "ConeParams2");

		/// <summary>
		/// Each accessor reads the parameters again, so there is one API call per accessor call.
		/// </summary>
		public Numerics.Point GetOrigin() { var p = this.GetParams(); return new Numerics.Point(p[0], p[1], p[2]).Transform(this.GetComponentTransform()); }

		public Numerics.Vector GetAxis() { var p = this.GetParams(); return new Numerics.Vector(p[3], p[4], p[5]).Transform(this.GetComponentTransform()); }

		public Numerics.Vector GetRefDir() { var p = this.GetParams(); return new Numerics.Vector(p[8], p[9], p[10]).Transform(this.GetComponentTransform()); }

		public double GetRadius() => this.GetParams()[6];

		/// <summary>
		/// This is the half angle at index 7. An angle needs no transform.
		/// </summary>
		public double GetAngle() => this.GetParams()[7];
	}
}
