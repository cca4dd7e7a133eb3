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
				// The base constructor runs first, so ApiSurface is already available for the
				// toroidal check.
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
	}
}
