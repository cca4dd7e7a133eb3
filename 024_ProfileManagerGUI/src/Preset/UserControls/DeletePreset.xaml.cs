/*
 * Lists the preset names stored for a chosen type and lets the user delete one of them, or all
 * presets, after a confirmation dialog. On load the type list is refilled and the name list is
 * rebuilt for the type selected in TypeSelection; changing the selection rebuilds it again. Each
 * list is an ObservableCollection filled through its own BackgroundDataLoader, and the close
 * button is shown only when ProfileManagerDialog.Window exists. Confirmations go to a DialogHost
 * whose identifier is fixed in the constructor, and accepted deletions call PresetController and
 * then update the shown list locally instead of reloading it.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ProfileManager.GUI.Helper;
using ProfileManager.Service.Access.Misc.Preset;
using MaterialDesignThemes.Wpf;

namespace ProfileManager.GUI.Preset.UserControls
{
    /// <summary>
    /// Interaction logic for DeletePreset.xaml
    /// </summary>
    public partial class DeletePreset : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Each loader is tied to one collection in the constructor: this one fills Presets, the
        /// next one fills Types.
        /// </summary>
        private BackgroundDataLoader<string> backgroundDataLoaderPresetNames;
        private BackgroundDataLoader<string> backgroundDataLoaderTypes;

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string Propertyname)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(Propertyname));
        }

        public Visibility CloseButtonVisibility { get; set; }
        public ObservableCollection<string> Presets { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> Types { get; set; } = new ObservableCollection<string>();

        /// <summary>
        /// Identifier of the DialogHost that confirmations appear in; it is passed to both Decision
        /// and DialogHost.Show, so both use the same value.
        /// </summary>
        private string Hostname;

        public DeletePreset()
        {
            // Inside the shared dialog, where both ProfileManagerDialog.dialog and Window are set,
            // the host is "dialogHost"; if either is null the control falls back to
            // "DeletePresetDialogHost".
            Hostname = "dialogHost";
            if (ProfileManagerDialog.dialog == null || ProfileManagerDialog.Window == null)
            {
                Hostname = "DeletePresetDialogHost";
            }
            InitializeComponent();
            backgroundDataLoaderTypes = new BackgroundDataLoader<string>(Types);
            backgroundDataLoaderPresetNames = new BackgroundDataLoader<string>(Presets);
            Loaded += DeletePreset_Loaded;
        }

        private void DeletePreset_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control is re-added to the visual tree, so the type
            // list is cleared first to avoid duplicate entries.
            Types.Clear();
            InitTypes();
            ReloadPresets();
            if (ProfileManagerDialog.Window == null)
            {
                CloseButtonVisibility = Visibility.Collapsed;
            }
            else
            {
                CloseButtonVisibility = Visibility.Visible;
            }
            // CloseButtonVisibility is a plain auto-property, so bindings only see the new value
            // through this explicit notification.
            OnPropertyChanged("CloseButtonVisibility");
        }

        private void ReloadPresets()
        {
            Presets.Clear();
            InitPresets();
        }

        private void InitTypes()
        {
            backgroundDataLoaderTypes.Load(PresetIdentifierController.GetTypeNames);
        }

        private void InitPresets()
        {
            // If no type is selected or the type name is empty, no load starts, and Presets stays
            // empty after ReloadPresets cleared it.
            if (TypeSelection.SelectedItem is string type)
            {
                if (!string.IsNullOrEmpty(type))
                {
                    backgroundDataLoaderPresetNames.Load(PresetController.GetPresetNamesByType, type); 
                }
            }
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            ProfileManagerDialog.Window?.Close();
        }

        private async void Button_Click(object sender, RoutedEventArgs e)
        {
            if (TypeSelection.SelectedItem is string TypeName)
            {
                if (sender is Button button)
                {
                    // Presets holds strings, so the clicked row button's DataContext is the preset
                    // name itself.
                    if (button.DataContext is string PresetName)
                    {
                        Helper.Decision decision = new Decision(Properties.Resources.PresetMananger_Decision_DeleteTitle, string.Format(Properties.Resources.PresetMananger_Decision_Delete, PresetName), Hostname);
                        // Awaiting Show waits until the Decision dialog closes, so IsAccepted
                        // holds the user's answer when it is read.
                        await DialogHost.Show(decision, Hostname);
                        if (decision.IsAccepted)
                        {
                            // .Result blocks until the lookup finishes. A preset that is not
                            // found, or one without an ID, is skipped without any message, and the
                            // list is left unchanged.
                            var preset = PresetController.GetPresetByTypeAndName(TypeName, PresetName).Result;
                            if (preset != null)
                            {
                                if (preset.ID != null)
                                {
                                    PresetController.DeletePreset(preset.ID.Value);
                                    // Removing the name locally keeps the list in step with the
                                    // deletion without loading the names again.
                                    Presets.Remove(PresetName); 
                                }
                            }
                        }
                    }
                }
            }
        }

        private void TypeSelection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ReloadPresets();
        }

        /// <summary>
        /// Delete all Presets out of Database 
        /// </summary>
        /// <param name="sender">Object as Button</param>
        /// <param name="e">Element</param>
        private async void DeleteAllPresets(object sender, RoutedEventArgs e)
        {
            Helper.Decision decision = new Decision(Properties.Resources.PresetMananger_Decision_DeleteTitle, Properties.Resources.Preset_DeleteAllQuestion, Hostname);
            await DialogHost.Show(decision, Hostname);
            if (decision.IsAccepted)
            {
                PresetController.DeleteAllPreset();
                // Only the shown names are emptied; Types and the selected type stay as they are.
                Presets.Clear();
            }
        }
    }
}
