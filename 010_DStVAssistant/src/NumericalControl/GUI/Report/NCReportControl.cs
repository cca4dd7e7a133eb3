/*
 * Builds the report tree in code and sends context-menu commands to the view model. The tree binds
 * to the view model's Nodes, and each node shows its Header and, recursively, its Children. The
 * selected field tracks the chosen node, and each menu entry acts on it. When no fitting node is
 * selected, null reaches the target method, and each of these methods then does nothing.
 */
using DStVAssistant.NumericalControl.GUI.Report.Resources;
using DStVAssistant.NumericalControl.Preparation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DStVAssistant.NumericalControl.GUI.Report {
    /// <summary>
    /// The analysis report: a tree of the analysed entities, with a context menu to export the selected ones.
    /// </summary>
    public class NCReportControl : UserControl {
        private readonly ReportControlViewModel viewModel = new ReportControlViewModel();

        /// <summary>
        /// Static and forwarded, so all report controls share the view model's single export page.
        /// </summary>
        public static ExportPMP ExportPMP => ReportControlViewModel.ExportPMP;

        public NCReportControl() {
            var tree = new TreeView { ItemsSource = viewModel.Nodes };
            tree.ItemTemplate = new HierarchicalDataTemplate { ItemsSource = new Binding(nameof(ReportTreeNode.Children)), VisualTree = Header() };
            // Holds the last chosen node; it becomes null when the selection is cleared or the new
            // item is not a ReportTreeNode.
            tree.SelectedItemChanged += (sender, e) => selected = e.NewValue as ReportTreeNode;
            var menu = new ContextMenu();
            // The first two entries export only the beams at and below the selected node; the two
            // "all" entries call ExportItems without looking at the selection.
            menu.Items.Add(MenuItem(ResReport.exportContextMenuHeader, () => Export(false)));
            menu.Items.Add(MenuItem(ResReport.exportWithCostContextMenuHeader, () => Export(true)));
            menu.Items.Add(MenuItem(ResReport.exportAllContextMenuHeader, () => viewModel.ExportItems(false)));
            menu.Items.Add(MenuItem(ResReport.exportAllWithCostContextMenuHeader, () => viewModel.ExportItems(true)));
            // The as-casts give null for other node types, and ProvideInformation and
            // ClearInformation then do nothing.
            menu.Items.Add(MenuItem(ResReport.provideInformationProfileHeader, () => viewModel.ProvideInformation(selected as UnidentifiedProfileNode)));
            menu.Items.Add(MenuItem(ResReport.changeInformationProfileHeader, () => viewModel.ProvideInformation(selected as UserInfoProvidedNode)));
            menu.Items.Add(MenuItem(ResReport.clearInformationMenuHeader, () => viewModel.ClearInformation(selected as UserInfoProvidedNode)));
            // ChooseFactor is passed, not called, because AssignWeldWarp asks for a factor only
            // when a node is selected.
            menu.Items.Add(MenuItem(ResReport.assignWeldWarpMenuHeader, () => ReportControlViewModel.AssignWeldWarp(selected, WeldWarp.GUI.Views.WeldWarpWindow.ChooseFactor)));
            menu.Items.Add(MenuItem(ResReport.zoomContextMenuHeader, () => ReportControlViewModel.ZoomTo(selected)));
            tree.ContextMenu = menu;
            Content = tree;
        }

        private ReportTreeNode selected;

        /// <summary>
        /// Rebuilds the tree's roots; null entities leave it empty.
        /// </summary>
        public void SetCurrentTree(AnalyzedEntities entities) => viewModel.SetTree(entities);

        private void Export(bool withCost) {
            // CollectBeams walks the node and its children, e.g. a root gives its children's beams
            // while adding none of its own.
            if (selected != null)
                ExportPMP.ShowPMP(ReportControlViewModel.CollectBeams(selected), withCost);
        }

        private static MenuItem MenuItem(string header, System.Action action) {
            var item = new MenuItem { Header = header };
            item.Click += (sender, e) => action();
            return item;
        }

        private static FrameworkElementFactory Header() {
            var text = new FrameworkElementFactory(typeof(TextBlock));
            // The text is bound to the node's Header; the hierarchical template repeats this at
            // every level through Children.
            text.SetBinding(TextBlock.TextProperty, new Binding(nameof(ReportTreeNode.Header)));
            return text;
        }
    }
}
