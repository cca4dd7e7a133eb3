/*
 * Wraps a CAD face whose surface is a cylinder and rejects any other surface at construction. Root
 * point and axis come from the 7-value parameter array read through GetSurfaceParams and are
 * mapped with GetComponentTransform. The radius is returned as read.
 */
using System;
using System.Runtime.InteropServices;
using Zenledex.Core.ModelObjects;
namespace Zenledex.Core.Sw
{
	public class CylinderFace : Face, ICylinderFace
	{
		internal CylinderFace(SolidWorks.Interop.sldworks.Face2 apiFace, ModelDoc context) : base(apiFace, context, Enums.ObjectType.CylinderFace)
		{
			try
			{
				// A non-cylindrical surface throws ArgumentException, which the catch below does
				// not convert.
				if (!this.ApiSurface.IsCylinder())
				{
					throw new ArgumentException("The face is not cylindrical.");
				}
			}
			catch (ExternalException ex)
			{
				throw new Exceptions.CadInteropException(ex);
			}
		}

		// CylinderParams: origin 0 to 2, axis 3 to 5, radius 6.
		private double[] GetParams() => this.GetSurfaceParams(() => this.ApiSurface.CylinderParams, 7, "CylinderParams");

		/// <summary>
		/// Each accessor reads the parameters again on each call.
		/// </summary>
		public Numerics.Point GetRoot() { var p = this.GetParams(); return new Numerics.Point(p[0], p[1], p[2]).Transform(this.GetComponentTransform()); }

		public Numerics.Vector GetAxis() { var p = this.GetParams(); return new Numerics.Vector(p[3], p[4], p[5]).Transform(this.GetComponentTransform()); }

		/// <summary>
		/// The radius is a length, so no transform is applied.
		/// </summary>
		public double GetRadius() => this.GetParams()[6];
	}
}
