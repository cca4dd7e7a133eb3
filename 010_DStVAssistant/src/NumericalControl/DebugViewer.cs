/*
 * Shows a body's geometry in a debug window: setting Geometry builds a new GeometryViewer from the
 * wrapped body, and HideBody, ViewBody and Dispose hide or show that one viewer.
 */
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.CompatibilityLayer.Geometry;
using Zenledex.Core.Wrapper;
using Zenledex.NumericalControl.Debug;
using System;

namespace DStVAssistant.NumericalControl
{
	public class DebugViewer : IGeometryViewer, IDisposable
	{
		private IBody geometry;
		private GeometryViewer viewer;

		public DebugViewer() { }

		public IBody Geometry
		{
			get
			{
				return geometry;
			}
			set
			{
				// Only a CommonBody is accepted; null or any other IBody is ignored, leaving the
				// old geometry and viewer in place, while a valid body first hides the old viewer
				// before replacing it.
				if (value is CommonBody b)
				{
					geometry = value;
					viewer?.Hide();
					viewer = GeometryViewer.CreateBasicViewer(b.Body);
				}
			}
		}

		public void HideBody()
		{
			viewer?.Hide();
		}

		public void ViewBody()
		{
			viewer?.Show();
		}

		public void Dispose()
		{
			HideBody();
		}
	}
}
