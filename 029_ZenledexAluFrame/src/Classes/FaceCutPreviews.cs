using Zenledex.Alu;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;

using System.Collections.Generic;

namespace Zenledex.AluFrame.Classes
{
    /// <summary>
    /// Tracks the preview bodies shown for a face cut, one per beam, and hides them when they are
    /// dropped.
    /// </summary>
    internal class FaceCutPreviews
    {
        internal readonly FaceCutParams CutParams;
        internal readonly Addin Addin;
        internal readonly Plane CutPlane;

        private readonly Dictionary<AluBeam, PreviewBody> Previews;
        private readonly IComponent Binding;

        internal FaceCutPreviews(FaceCutParams cutParams, Addin addin, IComponent binding)
        {
            CutParams = cutParams;
            Addin = addin;
            // The plane is computed once here, so later changes to the parameters don't move it.
            CutPlane = cutParams.CutPlane();
            Previews = new Dictionary<AluBeam, PreviewBody>();
            Binding = binding;
        }

        internal void Clear()
        {
            foreach (var preview in Previews.Values)
                preview?.Hide();
            // Every body is hidden before the map is emptied, so none is left on screen without a
            // reference.
            Previews.Clear();
        }

        internal void RemoveBeam(AluBeam beam)
        {
            // The beam leaves the cut parameters even when it has no preview.
            CutParams.RemoveBeam(beam);

            if (Previews.TryGetValue(beam, out PreviewBody? preview))
            {
                preview?.Hide();
                Previews.Remove(beam);
            }
        }
    }
}
