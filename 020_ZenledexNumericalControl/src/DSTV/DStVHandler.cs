/*
 * Builds an NcDocument for DStV output from a beam and fills it with the handler's MetaData and
 * the beam's part and profile data. Segmented beams go to their own overload, which merges each
 * view's plate pieces into one plate. Other beams are split into flat plates only when
 * Decomposition reports them decomposable. Both paths attach the beam as the property provider
 * when it implements ICustomPropertyProvider. Signatures and markings come from the same
 * decomposition call that yields the plates.
 */
using Zenledex.Core.Common.Geometry;
using Zenledex.NumericalControl.Debug;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using Zenledex.NumericalControl.DSTV.Document;
using Zenledex.NumericalControl.ProfileDetection;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.NumericalControl.DSTV
{
    public class DStVHandler
    {
        public MetaData MetaData { get; set; }

        public DStVHandler(MetaData metaData)
        {
            this.MetaData = metaData;
        }

        /// <summary>
        /// Create DStV-document (*.nc) from NcBeam
        ///
        /// </summary>
        /// <param name="ncBeam">Input NC-Beam</param>
        /// <returns>DStV-document</returns>
        public NcDocument CreateDStVNcDocument(INcBeam ncBeam)
        {
            // Segmented beams are handed to the ISegmentedNcBeam overload. Because sBeam has that
            // static type, overload resolution picks the more specific method, so the call does
            // not come back here.
            if (ncBeam is ISegmentedNcBeam sBeam)
            {
                return CreateDStVNcDocument(sBeam);
            }

            NcDocument ncDocument = new NcDocument();

            // Erkenntnis: Wenn ein Beamtyp das ICutomPropertyProvider-Interface implementiert, werden Custom-Properties von NcBeam in das NcDocument geschrieben
            if (ncBeam is ICustomPropertyProvider beamWithCustomProperties)
            {
                ncDocument.PropertyProvider = beamWithCustomProperties;
            }

            // Every document takes its MetaData from this handler's property as it stands at the
            // time of the call.
            ncDocument.MetaData = this.MetaData;
            ncDocument.PartData = ncBeam.GetPartData();
            ncDocument.ProfileData = new ProfileData(ncBeam);


            // Flat Plates
            if (Decomposition.IsDecomposable(ncBeam))
            {
                ncDocument.Plates = Decomposition.DecomposeBeam(ncBeam, out System.Collections.Generic.List<NcSignature> signatures, out System.Collections.Generic.List<NcContour> markings);

                ncDocument.Signatures = signatures;
                ncDocument.Markings = markings;
            }
            else
            {
                // Beams that cannot be decomposed still get an empty plate dictionary, but in this
                // branch Signatures and Markings are not assigned at all.
                ncDocument.Plates = new Dictionary<ViewDirection, List<NcPlate>>();
            }

            return ncDocument;
        }


        /// <summary>
        /// Create DStV-document (*.nc) from NcBeam
        ///
        /// </summary>
        /// <param name="segmentedBeam">Input NC-Beam</param>
        /// <returns>DStV-document</returns>
        public NcDocument CreateDStVNcDocument(ISegmentedNcBeam segmentedBeam)
        {
            NcDocument ncDocument = new NcDocument();

            // Erkenntnis: Wenn ein Beamtyp das ICutomPropertyProvider-Interface implementiert, werden Custom-Properties von NcBeam in das NcDocument geschrieben
            if (segmentedBeam is ICustomPropertyProvider beamWithCustomProperties)
            {
                ncDocument.PropertyProvider = beamWithCustomProperties;
            }

            ncDocument.MetaData = this.MetaData;
            ncDocument.PartData = segmentedBeam.GetPartData();
            ncDocument.ProfileData = new ProfileData(segmentedBeam);

            ncDocument.Plates = new Dictionary<ViewDirection, List<NcPlate>>();


            // Each view maps to a list of plate pieces, each paired with its position along the
            // beam, and the pairs are passed together to CombinePlates.
            Dictionary<ViewDirection, List<(double position, NcPlate plateItem)>> plateContainingDictionary =
                    Decomposition.DecomposeSegmentedBeam(segmentedBeam, out System.Collections.Generic.List<NcSignature> signatures, out System.Collections.Generic.List<NcContour> markings);

            ncDocument.Signatures = signatures;
            ncDocument.Markings = markings;

            foreach (var key in plateContainingDictionary.Keys)
            {
                // A view whose list is empty gets no key in Plates, so consumers see only views
                // that carry plate pieces. Each view that remains holds exactly one combined
                // plate.
                if (plateContainingDictionary[key].Count > 0)
                {
                    ncDocument.Plates[key] = new List<NcPlate>() { NcPlate.CombinePlates(key, plateContainingDictionary[key]) };
                }
            }

            return ncDocument;
        }


        private static List<IGeometryViewer> debugViewers;


    }
}
