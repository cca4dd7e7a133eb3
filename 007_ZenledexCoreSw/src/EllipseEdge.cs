/*
 * Wraps a CAD edge whose curve is an ellipse and rejects other curves at construction. Center and
 * axes are read from the 11-value ellipse parameter array and mapped through the base class's
 * component transform. Radii are returned unchanged as a major and minor pair.
 */
using System;
using System.Runtime.InteropServices;
using Zenledex.Core.ModelObjects;
namespace Zenledex.Core.Sw
{
	public class EllipseEdge : Edge, IEllipseEdge
	{
		internal EllipseEdge(SolidWorks.Interop.sldworks.Edge apiEdge, ModelDoc context) : base(apiEdge, context, Enums.ObjectType.EllipseEdge)
		{
			try
			{
				// A non-elliptic curve throws ArgumentException, which the catch below does not
				// convert.
				if (!this.ApiCurve.IsEllipse())
				{
					throw new ArgumentException("The edge is not an ellipse.");
				}
			}
			catch (ExternalException ex)
			{
				throw new Exceptions.CadInteropException(ex);
			}
		}

		// GetEllipseParams: center 0 to 2, major radius 3, major axis 4 to 6, minor radius 7, minor axis 8 to 10.
		private double[] GetParams()
		{
			try
			{
				double[] data = this.ApiCurve.GetEllipseParams();
				// Indexes up to 10 are read, so a null or shorter array counts as a failed call.
				if (data == null || data.Length < 11)
				{
					throw new Exceptions.CadCallException(Internal.Functions.GetFullMemberName(this.ApiCurve, "GetEllipseParams"));
				}
				return data;
			}
			catch (ExternalException ex)
			{
				throw new Exceptions.CadInteropException(ex);
			}
		}

		public Numerics.Point GetCenter() { var p = this.GetParams(); return new Numerics.Point(p[0], p[1], p[2]).Transform(this.GetTransform()); }

		public (Numerics.Vector, Numerics.Vector) GetAxes()
		{
			var p = this.GetParams();
			// The matrix is fetched once and shared by both axes, so one component lookup serves
			// both.
			var m = this.GetTransform();
			return (new Numerics.Vector(p[4], p[5], p[6]).Transform(m), new Numerics.Vector(p[8], p[9], p[10]).Transform(m));
		}

		/// <summary>
		/// The result pairs the major radius at index 3 with the minor radius at index 7. Lengths
		/// need no transform.
		/// </summary>
		public (double, double) GetRadii() { var p = this.GetParams(); return (p[3], p[7]); }
	}
}
