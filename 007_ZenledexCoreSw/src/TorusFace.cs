/*
 * Wraps a face whose underlying surface is a torus and exposes its center, axis and radii. The
 * constructor rejects non-toroidal surfaces and rewraps COM failures as CadInteropException.
 */
using System;
using Zenledex.Core.Enums;
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;
using Zenledex.Core.Sw.Internal;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Sw
{
	/// <summary>
	/// Represents a toroidal surface.
	/// </summary>
	public class TorusFace : Face, ITorusFace
	{
		internal TorusFace(Face2 apiFace, ModelDoc context) : base(apiFace, context, ObjectType.TorusFace)
		{
			try
			{
				if (ApiSurface.IsTorus() == false)
				{
					throw new ArgumentException("The face is not toroidal.");
				}
			}
			catch (System.Runtime.InteropServices.ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		// TorusParams: center 0 to 2, axis 3 to 5, major radius 6, minor radius 7.
		private double[] GetParams() => GetSurfaceParams(() => ApiSurface.TorusParams, 8, "TorusParams");

		/// <summary>
		/// Each call rereads all eight parameters, and the center and axis are then mapped through
		/// GetComponentTransform.
		/// </summary>
		public Point GetCenter() { var p = GetParams(); return new Point(p[0], p[1], p[2]).Transform(GetComponentTransform()); }

		public Vector GetAxis() { var p = GetParams(); return new Vector(p[3], p[4], p[5]).Transform(GetComponentTransform()); }

		/// <summary>
		/// The radii are returned exactly as read, without the component transform applied.
		/// </summary>
		public double GetMajorRadius() => GetParams()[6];

		public double GetMinorRadius() => GetParams()[7];
	}
}
