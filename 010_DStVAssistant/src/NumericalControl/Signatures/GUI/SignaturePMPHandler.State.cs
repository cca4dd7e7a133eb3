/*
 * Holds the signature handler's page and the sketch the user picked.
 */
using Zenledex.Core.Wrapper.Sketches;

namespace DStVAssistant.NumericalControl.Signatures.GUI
{
    public partial class SignaturePMPHandler
    {
        private readonly SignaturePMP signaturePmp;
        private Sketch selectedSketch;
    }
}
