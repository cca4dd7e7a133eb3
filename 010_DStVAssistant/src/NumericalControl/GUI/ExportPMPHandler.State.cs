/*
 * Holds the export handler's state: which block types to export, the path, order number and file
 * extension, the beams to export, and the page's mode.
 */
using System.Collections.Generic;
using Zenledex.Core.Wrapper;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using Zenledex.NumericalControl.DSTV.Document;

namespace DStVAssistant.NumericalControl.GUI
{
    public partial class ExportPMPHandler
    {
        private readonly ExportPMP exportPmp;
        private Dictionary<BlockType, bool> exportSettings;
        private string exportPath;
        private string orderNumber;
        private NcFileExtension fileExtension;
        private List<(Component, INcBeam)> exportBeams;
        private ExportPMP.ExportPMPMode mode;
    }
}
