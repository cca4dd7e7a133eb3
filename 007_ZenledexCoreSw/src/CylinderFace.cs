using System;
using System.Runtime.InteropServices;
using Zenledex.Core.ModelObjects;
namespace Zenledex.Core.Sw
{
	/// <summary>
	/// Face wrapper that accepts only cylindrical surfaces and rejects anything else at
	/// construction.
	/// </summary>
	public class CylinderFace : Face, ICylinderFace
	{
		internal CylinderFace(SolidWorks.Interop.sldworks.Face2 apiFace, ModelDoc context) : base(apiFace, context, Enums.ObjectType.CylinderFace)
		{
			try
			{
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
	}
}
