/*
 * Holds the DXF export switches as plain boolean properties and packs them into one integer bit
 * mask on request. Each property is independent, so callers set whichever flags they need and then
 * call GetBitMask.
 */
using System;

using SwComp = SolidWorks.Interop.sldworks;
using Convert = System.Convert;

namespace Zenledex.Core.Wrapper
{
    /// <summary>
    /// Definition der für den DXF-Export zu exportierenden Elemente
    /// </summary>
    public class DxfExportOptions
    {
        public DxfExportOptions()
        {
        }

        public bool ExportFlatPattern { get; set; }

        public bool ExportHiddenEdges { get; set; }

        public bool ExportBendLines { get; set; }

        public bool ExportSketches { get; set; }

        public bool ExportCoplanarFaces { get; set; }

        public bool ExportLibraryFeatures { get; set; }

        public bool ExportFormingTools { get; set; }

        public bool ExportBoundingBox { get; set; }

        /// <summary>
        /// Each flag maps to a fixed bit: the first seven flags fill bits 0 to 6 in declaration
        /// order, and ExportBoundingBox uses bit 11, so bits 7 to 10 always stay 0. For example,
        /// ExportFlatPattern and ExportBendLines set gives 1 | 4 = 5.
        /// </summary>
        public int GetBitMask()
        {
            int value = 0;
            value = value | (ExportFlatPattern ? 1 << 0 : 0);
            value = value | (ExportHiddenEdges ? 1 << 1 : 0);
            value = value | (ExportBendLines ? 1 << 2 : 0);
            value = value | (ExportSketches ? 1 << 3 : 0);
            value = value | (ExportCoplanarFaces ? 1 << 4 : 0);
            value = value | (ExportLibraryFeatures ? 1 << 5 : 0);
            value = value | (ExportFormingTools ? 1 << 6 : 0);
            value = value | (ExportBoundingBox ? 1 << 11 : 0);
            return value;
        }
    }
}
