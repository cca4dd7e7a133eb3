/*
 * Lists the preset names of the selected type and, for the name selected in PresetGrid, opens a
 * separate PresetEditDisplay window to edit that preset. It also offers a delete-all action behind
 * a confirmation dialog. Types and names load as in the delete control: Loaded refills Types, and
 * each type change clears Presets and loads that type's names through a BackgroundDataLoader. The
 * close button is shown only when ProfileManagerDialog.Window exists.
 */
using ProfileManager.GUI.Helper;
using ProfileManager.Service.Access.Misc.Preset;
using MaterialDesignThemes.Wpf;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ProfileManager.GUI.Preset.UserControls
{
    /// <summary>
    /// Interaction logic for EditSelection.xaml
    /// </summary>
    public partial class EditSelection : UserControl, INotifyPropertyChanged
    {
        public Visibility CloseButtonVisibility { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string PropertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(PropertyName));
        }
        private BackgroundDataLoader<string> backgroundDataLoaderPresetNames;
        private BackgroundDataLoader<string> backgroundDataLoaderTypes;

        public ObservableCollection<string> Presets { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> Types { get; set; } = new ObservableCollection<string>();

        public EditSelection()
        {
            InitializeComponent();
            backgroundDataLoaderTypes = new BackgroundDataLoader<string>(Types);
            backgroundDataLoaderPresetNames = new BackgroundDataLoader<string>(Presets);
            // The handler keeps the name DeletePreset_Loaded, but it only fills this control's own
            // lists and close-button state.
            Loaded += DeletePreset_Loaded;
        }

        private void DeletePreset_Loaded(object sender, RoutedEventArgs e)
        {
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
            // CloseButtonVisibility has no change notification of its own, so the binding is told
            // about the new value here.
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
            // Nothing is loaded until a non-empty type is selected, so Presets stays empty after
            // being cleared.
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
            // The click needs both a selected preset row and a selected type; if either is
            // missing, it does nothing.
            if(PresetGrid.SelectedItem is string PresetName)
            {
                if (TypeSelection.SelectedItem is string Typename)
                {
                    // .Result blocks until the preset is fetched. The editor window starts as wide
                    // as this control.
                    PresetEditDisplay presetEditDisplay = new PresetEditDisplay(PresetController.GetPresetByTypeAndName(Typename, PresetName).Result)
                    { Width = ActualWidth};
                    // Inside the dialog window, the editor is placed over it at the same top-left
                    // corner and width.
                    if (ProfileManagerDialog.Window != null)
                    {
                        presetEditDisplay.Top = ProfileManagerDialog.Window.Top;
                        presetEditDisplay.Left = ProfileManagerDialog.Window.Left;
                        presetEditDisplay.Width = ProfileManagerDialog.Window.ActualWidth;
                    }
                    // Show is non-modal, so the editor stays on top while this list remains
                    // usable, and each click opens another editor window.
                    presetEditDisplay.Topmost = true;
                    presetEditDisplay.Show();
                }
            }
        }

        private void TypeSelection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ReloadPresets();
        }

        private async void DeleteAllPresets(object sender, RoutedEventArgs e)
        {
            // Unlike DeletePreset, this control always uses the fixed host name "dialogHost".
            Helper.Decision decision = new Decision(Properties.Resources.PresetMananger_Decision_DeleteTitle, Properties.Resources.Preset_DeleteAllQuestion, "dialogHost");
            await DialogHost.Show(decision, "dialogHost");
            if (decision.IsAccepted)
            {
                // Presets is not cleared afterwards, so the names stay visible until the next
                // reload, such as a type change.
                PresetController.DeleteAllPreset();
            }
        }

        private void DataGridTemplateColumn_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }
    }
}
