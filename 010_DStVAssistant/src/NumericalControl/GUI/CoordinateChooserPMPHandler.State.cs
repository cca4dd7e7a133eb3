/*
 * Holds the coordinate chooser handler's working state: its page, the chosen axes and raw
 * selections, the beam type and dimensions, a preview triad, and whether the result is reported.
 */
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Manipulator;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using static DStVAssistant.NumericalControl.NCAttribute;

namespace DStVAssistant.NumericalControl.GUI
{
    public partial class CoordinateChooserPMPHandler
    {
        private readonly CoordinateChooserPMP coordinatePMP;
        private Vector chosenXAxis;
        private Vector chosenYAxis;
        private Vector firstSelection;
        private Vector secondSelection;
        private NcBeamType chosenBeamType;
        private UserProvidedDimensions chosenDimensions;
        private bool reportResult;
        private TriadManipulator previewManipulator;
    }
}
