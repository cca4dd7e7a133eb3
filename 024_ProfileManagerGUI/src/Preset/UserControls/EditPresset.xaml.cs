/*
 * Shows every preset of the selected type as a row of an editable DataGrid and writes all rows
 * back on save. The grid's columns are built in code from the first loaded preset. Loading follows
 * the other preset controls: Loaded refills the types, and each type change clears the rows and
 * loads that type's presets through a BackgroundDataLoader. A Name column comes first, then one
 * column per PresetDatas entry: a checkbox column for Bool data, bound through
 * StringToBoolConverter, and a text column otherwise. Cells are bound by index, so each cell shows
 * its own row's entry at that position. Save sends each preset in Presets to
 * PresetController.UpdatePreset, one after another.
 */
using ProfileManager.GUI.Helper;
using ProfileManager.Models.Misc.Preset;
using ProfileManager.Service.Access.Misc.Preset;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ProfileManager.GUI.Preset.UserControls
{
    /// <summary>
    /// Interaction logic for EditPresset.xaml
    /// </summary>
    public partial class EditPresset : UserControl, INotifyPropertyChanged
    {       
        private BackgroundDataLoader<Models.Misc.Preset.Preset> backgroundDataLoaderPreset;
        private BackgroundDataLoader<string> backgroundDataLoaderTypes;

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string Propertyname)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(Propertyname));
        }

        public Visibility CloseButtonVisibility { get; set; }
        public ObservableCollection<Models.Misc.Preset.Preset> Presets { get; set; } = new ObservableCollection<Models.Misc.Preset.Preset>();
        public ObservableCollection<string> Types { get; set; } = new ObservableCollection<string>();

        /// <summary>
        /// Emptied each time the presets are reloaded.
        /// </summary>
        private System.Collections.Generic.List<Models.Misc.Preset.Preset> ChangedPresets = new System.Collections.Generic.List<Models.Misc.Preset.Preset>();

        public EditPresset()
        {
            InitializeComponent();
            backgroundDataLoaderPreset = new BackgroundDataLoader<Models.Misc.Preset.Preset>(Presets);
            backgroundDataLoaderTypes = new BackgroundDataLoader<string>(Types);
            Loaded += EditPresset_Loaded;
        }

        private void EditPresset_Loaded(object sender, RoutedEventArgs e)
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
            // Rebuilding starts from an empty grid because the old columns describe the previous
            // type's data layout.
            ChangedPresets.Clear();
            PresetGrid.Columns.Clear();
            // The handler is detached here and attached again only after columns are built, so
            // repeated reloads never leave it subscribed more than once.
            Presets.CollectionChanged -= Presets_CollectionChanged;
            if (TypeSelection.SelectedItem is string type)
            {                
                backgroundDataLoaderPreset.Load(PresetController.GetPresetsByType, type);
                // Get first Preset to create Columns with Preset Datas as much is possible
                var preset = Presets.FirstOrDefault();
                // If Presets holds no preset at this point, no columns are added and the handler
                // stays detached.
                if (preset != null)
                {
                    // The Name column starts with a 2* share and a minimum of 80 pixels. When the
                    // preset has data entries, the loop below replaces both values.
                    PresetGrid.Columns.Add(new DataGridTextColumn() { Header = Properties.Resources.PresetManager_Delete_DataGridColumnName, Binding = new Binding("Name"), Width = new DataGridLength(2, DataGridLengthUnitType.Star), MinWidth = 80});

                    // Column i binds to PresetDatas[i].Value of each row. For example, i = 2 gives
                    // the path "PresetDatas[2].Value", so a cell follows the entry's position, not
                    // its name.
                    for (int i = 0; i < preset.PresetDatas.Count; i++)
                    {
                        // Bool data is held as a string Value, so the checkbox column converts it
                        // in both directions with StringToBoolConverter.
                        if (preset.PresetDatas.ElementAt(i).Data.Type == Models.Misc.Preset.DataType.Bool)
                        {                            
                            PresetGrid.Columns.Add(new DataGridCheckBoxColumn()
                            {
                                Header = new Label() { Content = preset.PresetDatas.ElementAt(i).Data.Name, ToolTip = preset.PresetDatas.ElementAt(i).Data.Name},
                                Binding = new Binding($"PresetDatas[{i}].Value") { Converter = new StringToBoolConverter()}
                            });
                        }
                        else
                        {
                            PresetGrid.Columns.Add(new DataGridTextColumn()
                            {
                                Header = new Label() { Content = preset.PresetDatas.ElementAt(i).Data.Name, ToolTip = preset.PresetDatas.ElementAt(i).Data.Name},
                                Binding = new Binding($"PresetDatas[{i}].Value")
                            });
                        }
                        // This step runs after every added column. All columns are reset to fit
                        // their headers. Then the Name column's minimum is pinned to its current
                        // ActualWidth, and it switches to fitting its cells.
                        foreach (var column in PresetGrid.Columns)
                        {
                            column.Width = new DataGridLength(1, DataGridLengthUnitType.SizeToHeader);
                        }
                        PresetGrid.Columns.First().MinWidth = PresetGrid.Columns.First().ActualWidth;
                        PresetGrid.Columns.First().Width = new DataGridLength(1, DataGridLengthUnitType.SizeToCells);
                    }
                    Presets.CollectionChanged += Presets_CollectionChanged;
                }
            }
        }

        private void Presets_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            ProfileManagerDialog.Window?.Close();
        }

        private void TypeSelection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ReloadPresets();
        }

        private async void Save(object sender, RoutedEventArgs e)
        {
            // Each update is awaited before the next one starts, in the order of Presets. Every
            // loaded preset is sent, whether it was edited or not.
            foreach (var preset in Presets)
            {
                await PresetController.UpdatePreset(preset);
            }
        }
    }

    /// <summary>
    /// Maps the string Value of Bool preset data to a checkbox state and back.
    /// </summary>
    public class StringToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is string data)
            {
                // bool.Parse accepts "True" or "False" in any letter case, ignoring surrounding
                // whitespace, and throws FormatException for anything else, such as "1".
                return bool.Parse(data);
            }
            // Null and non-string values show as an unchecked box.
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool data)
            {
                // Produces "True" or "False", the same spelling bool.Parse reads back in Convert.
                return value.ToString();
            }
            // Any non-bool value is stored as "False".
            return false.ToString();
        }
    }
}
