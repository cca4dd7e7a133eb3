using DStVAssistant.AddinClasses;
using DStVAssistant.NumericalControl.GUI.Report.Resources;
using DStVAssistant.NumericalControl.NcBeams;
using DStVAssistant.NumericalControl.Preparation;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Zenledex.Core;
using Zenledex.Core.Wrapper;
using Zenledex.NumericalControl.DSTV.BeamHandling;

namespace DStVAssistant.NumericalControl.GUI.Report {
    public partial class ReportControlViewModel {
        /// <summary>
        /// The pages the report opens: one coordinate chooser and one export page for all reports.
        /// </summary>
        internal static CoordinateChooserPMP CoordinatePMP { get; }
        internal static ExportPMP ExportPMP { get; }

        internal ObservableCollection<ReportTreeNode> Nodes { get; } = new ObservableCollection<ReportTreeNode>();

        /// <summary>
        /// One root per category of the analysis, each holding its entities.
        /// </summary>
        internal void SetTree(AnalyzedEntities entities) {
            Nodes.Clear();
            if (entities == null)
                return;
            wrappedProfiles = Root(ResReport.wrappedProfilesNodeHeader, entities.WrappedBeams.Select(pair => new AllaRelProfileNode(pair.Comp, pair.Beam)));
            wrappedBentProfiles = Root(ResReport.wrappedBentProfileNodeHeader, entities.WrappedBentBeams.Select(pair => new AllaRelBentProfileNode(pair.Comp, pair.Beam)));
            wrappedPlates = Root(ResReport.wrappedPlatesNodeHeader, entities.WrappedPlates.Select(pair => new AllaRelPlateNode(pair.Comp, pair.Plate)));
            identifiedProfiles = Root(ResReport.identifiedProfilesNodeHeader, entities.IdentifiedBeams.Select(triple => new IdentifiedProfileNode(triple.Comp, triple.Body, triple.Beam)));
            unidentifiedProfiles = Root(ResReport.unidentifiedProfilesNodeHeader, entities.UnidentifiedBodies.Select(triple => new UnidentifiedProfileNode(triple.Comp, triple.Body, triple.quantity)));
            userInfoProvided = Root(ResReport.userDefinedProfilesNodeHeader, entities.UserInfoProvided.Select(triple => new UserInfoProvidedNode(triple.Comp, triple.Body, triple.Beam)));
        }

        private RootNode Root(string header, IEnumerable<ReportTreeNode> children) {
            var root = new RootNode(header);
            foreach (var child in children)
                root.Children.Add(child);
            Nodes.Add(root);
            return root;
        }

        /// <summary>
        /// The exportable beams at and below the node.
        /// </summary>
        internal static List<(Component, INcBeam)> CollectBeams(ReportTreeNode node) {
            var beams = new List<(Component, INcBeam)>();
            switch (node) {
                case AllaRelProfileNode profile: beams.Add((profile.owningComponent, profile.ncBeam)); break;
                case AllaRelBentProfileNode bent: beams.Add((bent.owningComponent, bent.ncBeam)); break;
                case AllaRelPlateNode plate: beams.Add((plate.owningComponent, plate.ncPlate)); break;
                case IdentifiedProfileNode identified: beams.Add((identified.owningComponent, identified.identifiedBeam)); break;
                case UserInfoProvidedNode user: beams.Add((user.owningComponent, user.userProvidedBeam)); break;
            }
            foreach (var child in node.Children)
                beams.AddRange(CollectBeams(child));
            return beams;
        }

        /// <summary>
        /// The coordinate chooser on the body of an unidentified profile, or of a user-defined one to change it; its result
        /// writes the body's NC data and the node moves to the user-defined root.
        /// </summary>
        internal void ProvideInformation(ReportTreeNode node) {
            switch (node) {
                case UnidentifiedProfileNode unidentified: ShowCoordinatePMP(node, unidentified.owningComponent, unidentified.unidentifiedBody, null, unidentified.quantity); break;
                case UserInfoProvidedNode user: ShowCoordinatePMP(node, user.owningComponent, user.correspondingBody, user.userProvidedBeam, user.userProvidedBeam.PartData.Quantity); break;
            }
        }

        private void ShowCoordinatePMP(ReportTreeNode node, Component component, Body body, INcBeam existingBeam, uint quantity) {
            (CoordinatePMP.owner, CoordinatePMP.relevantBody, CoordinatePMP.existingNcBeam) = (component, body, existingBeam);
            CoordinatePMP.ClearReportHandler();
            CoordinatePMP.ResultAvailable += (coordinates, beamType, dimensions) => {
                if (coordinates != null)
                    Move(node, userInfoProvided, new UserInfoProvidedNode(component, body, new UserProvidedNcBeam(component, body, coordinates.Value, dimensions, beamType.Value, quantity)));
            };
            if (!Solidworks.GetRunningCommandInfo().Item3 && Solidworks.ActiveDoc != null)
                PMPList.TryShowPMP(CoordinatePMP);
        }

        /// <summary>
        /// Deletes the NC data of a user-defined profile's body; the node goes back to the unidentified root.
        /// </summary>
        internal void ClearInformation(UserInfoProvidedNode node) {
            if (node == null)
                return;
            new NCAttribute(node.owningComponent, node.correspondingBody).Delete();
            Move(node, unidentifiedProfiles, new UnidentifiedProfileNode(node.owningComponent, node.correspondingBody, node.userProvidedBeam.PartData.Quantity));
        }

        private void Move(ReportTreeNode node, RootNode root, ReportTreeNode moved) {
            foreach (var other in Nodes)
                other.Children.Remove(node);
            root.Children.Add(moved);
        }

        /// <summary>
        /// The weld-warp factor chosen (none: nothing changes) goes to the components of the node's beams; the export
        /// reads it from there.
        /// </summary>
        internal static void AssignWeldWarp(ReportTreeNode node, System.Func<double?> chooseFactor) {
            var factor = node == null ? null : chooseFactor();
            if (factor != null)
                foreach (var (component, _) in CollectBeams(node))
                    WeldWarp.WeldWarpHandler.SetWeldWarpFactor(component, factor.Value);
        }

        /// <summary>
        /// Selects the node's entities and zooms the active document to the selection.
        /// </summary>
        internal static void ZoomTo(ReportTreeNode node) {
            if (node == null)
                return;
            node.SelectableEntity.Select(false, SelectionManager.CreateSelectData(Mark.None));
            Zenledex.Core.Solidworks.ActiveDoc.ZoomToSelection();
        }
    }
}
