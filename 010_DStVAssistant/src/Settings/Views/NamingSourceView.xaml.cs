/*
 * Code-behind for the source list of naming tokens. Dropping a token dragged from the target list
 * removes it from that list. DataContext is set before InitializeComponent, so bindings in the
 * XAML resolve against the view model. DragOver shows the copy cursor only for target-token drags.
 */
using DStVAssistant.Settings.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DStVAssistant.Settings.Views
{
    /// <summary>
    /// Interaktionslogik für NamingSourceView.xaml
    /// </summary>
    public partial class NamingSourceView : UserControl
    {
        public NamingSourceView()
        {
            DataContext = new NamingSourceViewModel();
            InitializeComponent();
        }

        /// <summary>
        /// Starts at the logical Parent, then climbs the visual tree, returning the first ancestor
        /// of type T, or null if there is none.
        /// </summary>
        private T FindPartent<T>() where T : DependencyObject
        {
            for (DependencyObject parent = Parent; parent != null; parent = VisualTreeHelper.GetParent(parent))
            {
                if (parent is T)
                {
                    return parent as T;
                }
            }

            return null;
        }

        private void UserControl_Drop(object sender, DragEventArgs e)
        {
            // remove elements from target view
            // Here we check if the dropped data is our model TargetNameTokenViewModel
            if (e.Data.GetData("Model") is TargetNameTokenViewModel targetNameTokenViewModel)
            {
                // remove element from List
                NamingSettingsView namingSettingsView = FindPartent<NamingSettingsView>();
                // Without an enclosing settings view, there is no target list to remove from, so
                // the drop is ignored.
                if (namingSettingsView == null)
                {
                    return;
                }

                NamingSettingsViewModel namingSettingsViewModel =
                    namingSettingsView.DataContext as NamingSettingsViewModel;
                // Removal uses the dragged view model instance, so the token disappears from
                // TokenTarget only if that same instance is in the list.
                namingSettingsViewModel.TargetViewModel.TokenTarget.Remove(targetNameTokenViewModel);
            }
        }

        /// <summary>
        /// The drag source must supply the "View" entry here, and the "Model" entry for the drop
        /// handler. Every other drag is refused with None.
        /// </summary>
        private void UserControl_DragOver(object sender, DragEventArgs e)
        {
            // Here we check if the dropped data is our view TargetNameTokenView
            if (e.Data.GetData("View") is TargetNameTokenView)
            {
                e.Effects = DragDropEffects.Copy;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
        }
    }
}
