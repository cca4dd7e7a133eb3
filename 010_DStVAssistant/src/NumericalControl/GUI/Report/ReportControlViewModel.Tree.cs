using DStVAssistant.NumericalControl.GUI.Report.Resources;
using DStVAssistant.NumericalControl.Preparation;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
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
