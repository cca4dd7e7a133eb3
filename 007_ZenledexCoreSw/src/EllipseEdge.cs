using System;
using System.Runtime.InteropServices;
using Zenledex.Core.ModelObjects;
namespace Zenledex.Core.Sw
{
	/// <summary>
	/// Edge wrapper that accepts only elliptical curves and rejects anything else at construction.
	/// </summary>
	public class EllipseEdge : Edge, IEllipseEdge
	{
		internal EllipseEdge(SolidWorks.Interop.sldworks.Edge apiEdge, ModelDoc context) : base(apiEdge, context, Enums.ObjectType.EllipseEdge)
		{
			try
			{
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
	}
}
