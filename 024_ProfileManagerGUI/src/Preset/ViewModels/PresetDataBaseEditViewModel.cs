/*
 * Lists presets of a chosen type for editing. Setting SelectedType clears Presets, and a
 * background worker fetches the presets, adding one EditPresetViewModel each on the UI thread.
 * Save writes back only the presets whose rows reported a change.
 */
using Zenledex.Core.GUI;
using ProfileManager.Models.Misc.Preset;
using ProfileManager.Service.Access.Misc.Preset;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace ProfileManager.GUI.Preset.ViewModels
{
    public class PresetDataBaseEditViewModel : ViewModelBase
    {
        public bool IsDeleteAllPresetsButtonVisible { get; set; }
        private ObservableRangeCollection<ViewModelBase> presets = new ObservableRangeCollection<ViewModelBase>();

        private string selectedType;
        private List<string> types;

        public BaseCommand DeleteAllPresets { get; set; }
        public bool IsSaveButtonVisible { get; set; } = true;
        public BaseCommand Save { get; set; }

        private List<Models.Misc.Preset.Preset> ChangedPresets = new List<Models.Misc.Preset.Preset>();

        public string SelectedType { get => selectedType; set { this.selectedType = value; OnPropertyChanged(nameof(SelectedType)); LoadPresets(); } }
        public List<string> Types { get => types; set { types = value; OnPropertyChanged(nameof(Types)); } }

        public ObservableRangeCollection<ViewModelBase> Presets { get => presets; set { presets = value; OnPropertyChanged(nameof(Presets)); } }

        public PresetDataBaseEditViewModel()
        {
            Types = PresetIdentifierController.GetTypeNames().ToList();
            Save = new BaseCommand(OnSave);
        }

        private async void LoadPresets()
        {
            if (string.IsNullOrEmpty(this.selectedType))
            {
                return;
            }
            // Cleared on the calling thread before the worker starts. The worker reads
            // selectedType when it runs, so it loads whichever type is set at that moment.
            Presets.Clear();
            var worker = new BackgroundWorker();
            worker.DoWork += Worker_DoWork;
            worker.RunWorkerAsync();
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            foreach (var item in PresetController.GetPresetsByType(selectedType))
            {
                // Invoke waits for each add, so entries appear one by one in the order the
                // controller returns them. Without a running Application, none are added.
                Application.Current?.Dispatcher.Invoke(() => { Presets.Add(new EditPresetViewModel(item)); });
            }
        }

        private void OnSave()
        {
            foreach (ViewModelBase vM in Presets)
            {
                // Presets whose settings were never expanded or edited are skipped, so their data
                // stays as stored.
                if (vM is EditPresetViewModel epvm && epvm.IsChanged)
                {
                    epvm.Save();
                }
            }
        }
    }
}
