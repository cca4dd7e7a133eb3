/*
 * Shows the top nodes of a position-number tree and lets the user refresh, renumber, switch mode,
 * filter to conflicts or set a number by hand. Every button and the checkbox end in Fill, which
 * asks the factory for a new tree each time. Selecting a node removes the old node's highlight,
 * highlights the new one and raises HighlightChanged. Setting a number opens a small modal dialog
 * owned by the host window handle and passes the parsed number to the selected node.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace Zenledex.PosNo
{
    /// <summary>
    /// Task-pane control showing the position-number tree; the selected node is highlighted in the model.
    /// </summary>
    public partial class PosNoTreeGui : UserControl
    {
        private readonly IPosNoTreeFactory factory;
        private readonly IntPtr ownerHandle;

        public event EventHandler HighlightChanged;

        public PosNoTreeGui(IPosNoTreeFactory factory, IntPtr ownerHandle)
        {
            this.factory = factory ?? throw new ArgumentNullException(nameof(factory));
            this.ownerHandle = ownerHandle;
            InitializeComponent();
        }

        private void Fill(bool resetNumbers)
        {
            // ToList fixes the nodes here, so the view does not rerun GetNodes when it enumerates.
            NodeTreeView.ItemsSource = factory.GetTree().GetNodes(resetNumbers).ToList();
        }

        private void UpdateButton_Click(object sender, RoutedEventArgs e) => Fill(false);

        private void ResetButton_Click(object sender, RoutedEventArgs e) => Fill(true);

        private void ModeButton_Click(object sender, RoutedEventArgs e)
        {
            // The mode changes first so the refill shows the new mode's tree.
            factory.CycleMode();
            Fill(false);
        }

        private void ConflictsOnlyCheckBox_Changed(object sender, RoutedEventArgs e)
        {
            factory.ConflictsOnly = ConflictsOnlyCheckBox.IsChecked == true;
            Fill(false);
        }

        private void NodeTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            (e.OldValue as PosNoTreeNode)?.RemoveHighlight();
            (e.NewValue as PosNoTreeNode)?.Highlight();
            // Raised even when neither the old nor the new item is a node.
            HighlightChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Asks for a number, owned by the host window, and gives it to the selected node and its subtree.
        /// </summary>
        private void SetNumberButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(NodeTreeView.SelectedItem is PosNoTreeNode node))
                return;
            var input = new TextBox { Margin = new Thickness(4) };
            var ok = new Button { Content = "OK", IsDefault = true, Margin = new Thickness(4) };
            var dialog = new Window
            {
                Title = "Position number",
                SizeToContent = SizeToContent.WidthAndHeight,
                MinWidth = 200,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Content = new StackPanel { Children = { input, ok } }
            };
            ok.Click += (s, a) => dialog.DialogResult = true;
            // The owner is set by handle so the host window owns the dialog and CenterOwner
            // centers it there.
            new WindowInteropHelper(dialog).Owner = ownerHandle;
            // A cancelled dialog or text that is not an unsigned integer, such as "-3" or empty,
            // leaves the numbers unchanged.
            if (dialog.ShowDialog() == true && uint.TryParse(input.Text, out uint posNo))
            {
                node.SetPosNo(posNo);
                Fill(false);
            }
        }
    }
}
