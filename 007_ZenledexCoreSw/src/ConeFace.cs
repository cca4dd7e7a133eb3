using System;
using System.Runtime.InteropServices;
using Zenledex.Core.ModelObjects;
namespace Zenledex.Core.Sw
{
	/// <summary>
	/// Face wrapper that accepts only conical surfaces and rejects anything else at construction.
	/// </summary>
	public class ConeFace : Face, IConeFace
	{
		internal ConeFace(SolidWorks.Interop.sldworks.Face2 apiFace, ModelDoc context) : base(apiFace, context, Enums.ObjectType.ConeFace)
		{
			try
			{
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
	}
}
