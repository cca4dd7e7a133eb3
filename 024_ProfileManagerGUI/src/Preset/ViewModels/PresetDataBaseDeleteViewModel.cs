/*
 * Lists presets of a chosen type for deletion. Setting SelectedType rebuilds Presets with one
 * delete entry per preset name. Each entry calls LoadPresets after its own deletion so the list
 * refreshes. A separate command deletes every preset after confirmation.
 */
using Zenledex.Core.GUI;
using ProfileManager.GUI.Helper;
using ProfileManager.GUI.Properties;
using ProfileManager.Helper;
using ProfileManager.Service.Access.Misc.Preset;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ProfileManager.GUI.Preset.ViewModels
{
    public class PresetDataBaseDeleteViewModel : ViewModelBase
    {
        public bool IsDeleteAllPresetsButtonVisible { get; set; } = true;
        private ObservableCollection<ViewModelBase> presets = new ObservableCollection<ViewModelBase>();

        private string selectedType;
        private List<string> types;

        public BaseCommand DeleteAllPresets { get; set; }
        public bool IsSaveButtonVisible { get; set; }
        public BaseCommand Save { get; set; }

        public string SelectedType
        {
            get => selectedType; set
            {
                this.selectedType = value;
                OnPropertyChanged(nameof(SelectedType));
                // Every assignment reloads, even when the same type is set again.
                LoadPresets();
            }
        }

        public List<string> Types { get => types; set { types = value; OnPropertyChanged(nameof(Types)); } }
        public ObservableCollection<ViewModelBase> Presets { get => presets; set { presets = value; OnPropertyChanged(nameof(Presets)); } }

        public PresetDataBaseDeleteViewModel()
        {
            DeleteAllPresets = new BaseCommand(OnDeleteAllPresets);

            Types = PresetIdentifierController.GetTypeNames().ToList();
        }

        private void LoadPresets()
        {
            // A null or empty type returns early and leaves the previous entries in place.
            if (string.IsNullOrEmpty(this.selectedType))
            {
                return;
            }
            presets.Clear();
            foreach (var item in PresetController.GetPresetNamesByType(selectedType))
            {
                // Passing LoadPresets as the callback means a confirmed delete clears and refills
                // this list for the current type.
                Presets.Add(new DeletePresetViewModel(item, selectedType, LoadPresets));
            }

        }
        private async void OnDeleteAllPresets()
        {
            // Unlike the single-entry delete, this dialog is neither topmost nor placed at the
            // mouse.
            var window = new DecisionWindow($"{Resources.PresetMananger_Decision_DeleteTitle}", $"{Resources.Preset_DeleteAllQuestion}");
            window.ShowDialog();
            if (window.IsAccepted)
            {
                await PresetController.DeleteAllPreset();
            }
        }
    }
}
