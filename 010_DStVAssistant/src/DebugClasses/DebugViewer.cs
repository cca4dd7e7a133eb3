/*
 * Wraps a CommonBody in the IGeometryViewer interface so debug code can show and hide it. Only a
 * CommonBody is accepted, and any other body type throws ArgumentException. The viewer stays bound
 * to the constructor's body even if Geometry is set later, and Dispose only hides it.
 */
using Zenledex.NumericalControl.Debug;
using System;
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.CompatibilityLayer.Geometry;
using Zenledex.Core.Wrapper;
using IBody = Zenledex.Core.Common.Geometry.IBody;

namespace DStVAssistant.DebugClasses
{
  public class DebugViewer : IGeometryViewer
  {
    private readonly GeometryViewer geoViewer;

    public DebugViewer(IBody geometry)
    {
      if (geometry is CommonBody solidBody)
      {
        Geometry = geometry;
        geoViewer = GeometryViewer.CreateBasicViewer(solidBody.Body);
      }
      else
      {
        throw new ArgumentException("Incompatible type", nameof(geometry));
      }
    }

    public IBody Geometry { get; set; }

    public void Dispose()
    {
      HideBody();
    }

    public void HideBody()
    {
      geoViewer.Hide();
    }

    public void ViewBody()
    {
      geoViewer.Show();
    }

    public static IGeometryViewer CreateDebugViewer(IBody body)
    {
      return new DebugViewer(body);
    }
  }
}
