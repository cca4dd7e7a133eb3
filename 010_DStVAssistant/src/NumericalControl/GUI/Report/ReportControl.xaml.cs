/*
 * Part of the report view model that connects the profile database to profile detection. Each
 * instance, when constructed, sets the detector's static size-search hook to FindSize, which looks
 * up matching profiles within the configured search tolerance. The static constructor creates the
 * logger and the shared coordinate and export pages before any instance exists.
 */
using DStVAssistant.ProfileDatabase;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using System.Collections.Generic;
using System.Linq;

namespace DStVAssistant.NumericalControl.GUI.Report {
    public partial class ReportControlViewModel {
        private static readonly log4net.ILog log;
        private RootNode assemblyNode;
        private RootNode wrappedProfiles;
        private RootNode wrappedBentProfiles;
        private RootNode wrappedPlates;
        private RootNode identifiedProfiles;
        private RootNode unidentifiedProfiles;
        private RootNode userInfoProvided;
        internal RootNode SelectedNode {get;set;}

        /// <summary>
        /// Takes name and weight from the first matching entry. When there is no database instance
        /// or no match, it returns an empty name and zero weight.
        /// </summary>
        private string FindSize(NcBeamType ncType, double width, double height, double flangeThickness, double webThickness, double radius, out double weight) {
            if (ProfileDatabase.ProfileDatabase.Instance != null && ProfileDatabase.ProfileDatabase.Instance.TryGetMatchingProfiles(ncType, width, height, flangeThickness, webThickness, out List<ProfileDatabaseEntry> matchingProfiles, DStVAssistant.Settings.DatabaseSettings.Instance.DatabaseSearchTolerance)) {
                weight = matchingProfiles.First().WeightPerMeter;
                return matchingProfiles.First().Name;
            } 
            weight = 0;
            return "";
        }
        
        public ReportControlViewModel() {
            

            // The hook is static, so the detector calls the FindSize of whichever view model was
            // constructed last.
            Zenledex.NumericalControl.ProfileDetection.Detector.InjectedProfileSizeSearchFunction = FindSize;
        }


        /// <summary>
        /// The export page on the beams of all roots.
        /// </summary>
        internal void ExportItems(bool withCost) => ExportPMP.ShowPMP(Nodes.SelectMany(CollectBeams).ToList(), withCost);

        static ReportControlViewModel() {
            log = log4net.LogManager.GetLogger(typeof(ReportControlViewModel));
            CoordinatePMP = new CoordinateChooserPMP();
            ExportPMP = new ExportPMP();
        }
    }
}
