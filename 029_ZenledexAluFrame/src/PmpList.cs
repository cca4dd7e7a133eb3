/*
 * Creates one instance of each property manager page the add-in uses, all sharing the same add-in,
 * and registers every page with the host wrapper. The command callbacks then reach the pages
 * through these properties.
 */
using System;

namespace Zenledex.AluFrame
{
    internal class PmpList
    {
        internal BeamPmp BeamPmp { get; }
        internal CutBeamsPmp CutBeamsPmp { get; }
        internal FaceCutPmp FaceCutPmp { get; }
        /// <summary>
        /// The T-joint pages are exposed under the standard connection names that the command
        /// callbacks use.
        /// </summary>
        internal TJointCreatePmp StdConnCreatePmp { get; }
        internal TJointInsertPmp StdConnInsertPmp { get; }
        internal FootCreatePmp FootCreatePmp { get; }
        internal FootInsertPmp FootInsertPmp { get; }
        internal DeleteConnPmp DeleteConnPmp { get; }
        internal ExportBomPmp ExportBomPmp { get; }
        internal MetadataPmp MetadataPmp { get; }

        internal PmpList(Addin addin)
        {
            if (addin is null)
            {
                throw new ArgumentNullException(nameof(addin));
            }
            // All pages are constructed before any is registered, so a constructor that throws
            // leaves none registered.
            BeamPmp = new BeamPmp(addin);
            CutBeamsPmp = new CutBeamsPmp(addin);
            FaceCutPmp = new FaceCutPmp(addin);
            StdConnCreatePmp = new TJointCreatePmp(addin);
            StdConnInsertPmp = new TJointInsertPmp(addin);
            FootCreatePmp = new FootCreatePmp(addin);
            FootInsertPmp = new FootInsertPmp(addin);
            DeleteConnPmp = new DeleteConnPmp(addin);
            ExportBomPmp = new ExportBomPmp(addin);
            MetadataPmp = new MetadataPmp(addin);

            addin.SldWorks.AddPmp(BeamPmp);
            addin.SldWorks.AddPmp(CutBeamsPmp);
            addin.SldWorks.AddPmp(FaceCutPmp);
            addin.SldWorks.AddPmp(StdConnCreatePmp);
            addin.SldWorks.AddPmp(StdConnInsertPmp);
            addin.SldWorks.AddPmp(FootCreatePmp);
            addin.SldWorks.AddPmp(FootInsertPmp);
            addin.SldWorks.AddPmp(DeleteConnPmp);
            addin.SldWorks.AddPmp(ExportBomPmp);
            addin.SldWorks.AddPmp(MetadataPmp);
        }
    }
}
