/*
 * Main settings window. It creates a SettingsViewModel as its DataContext and shows the view model
 * of whichever sub menu is selected in the list. OK and Apply call SaveToDatabase on each sub menu
 * view model in list order; an exception stops the remaining saves, is logged and is shown in a
 * message box. OK always closes the window, Apply closes it only after an error, and Cancel closes
 * it without saving.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DStVAssistant.Settings.ViewModels;
using log4net;

namespace DStVAssistant.Settings.Views
{
    /// <summary>
    /// Interaction logic for SettingsView.xaml
    /// </summary>
    public partial class SettingsView : Window
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(DStVAssistantAddin));

        private readonly SettingsViewModel viewModel;

        public SettingsView()
        {
            viewModel = new SettingsViewModel();
            DataContext = viewModel;
            InitializeComponent();
            // Opens the window with the first sub menu selected.
            SubMenuSelectionList.SelectedIndex = 0; // Default selected tab
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                foreach (var viewModel2 in viewModel.SubMenuListItems.Select(pair => pair.MenuViewModel))
                {
                    viewModel2.SaveToDatabase();
                }
            }
            catch (Exception ex)
            {
                log.Error(ex);
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Runs after a success and after a failure alike, so OK always closes the window.
                Close();
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                
                foreach (var viewModel2 in viewModel.SubMenuListItems.Select(pair => pair.MenuViewModel))
                {
                    viewModel2.SaveToDatabase();

                }
            }
            catch (Exception ex)
            {
                log.Error(ex);
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                Close();
            }
            
        }

        private void SubMenuSelectionList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var senderListView = SubMenuSelectionList.SelectedItem as SubMenuListItem;
            // If nothing is selected, or the selection is not a SubMenuListItem, the cast yields
            // null and this line throws.
            viewModel.SubMenuViewModel = senderListView.MenuViewModel;
        }
    }
}
