/*
 * Wraps one preset for editing and builds its setting rows on demand. Turning IsToggled on starts
 * a single background load that creates one typed row view model per stored data item and adds it
 * on the UI thread. Each row reports edits through OnChanged, which marks the preset as changed.
 * Save rebuilds the preset's data list from the rows and passes the preset to the controller.
 */
using Zenledex.Core.GUI;
using ProfileManager.Models.Misc.Preset;
using ProfileManager.Service.Access.Misc.Preset;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace ProfileManager.GUI.Preset.ViewModels
{
    public class EditPresetViewModel : ViewModelBase
    {
        private Models.Misc.Preset.Preset preset;
        private bool isToggled;
        private ObservableRangeCollection<PresetDataViewModelBase> presetSettings = new ObservableRangeCollection<PresetDataViewModelBase>();
        /// <summary>
        /// Only the rows' callbacks set this, so it can become true only after the rows have been
        /// loaded. The list view model uses it to decide which presets to save.
        /// </summary>
        public bool IsChanged;
        private bool isLoaded;

        public Models.Misc.Preset.Preset Preset { get => preset; set => preset = value; }
        public bool IsToggled
        {
            get => isToggled; set
            {
                isToggled = value; OnPropertyChanged(nameof(IsToggled));
                if (value)
                {
                    LazyEvaluate();
                }
            }
        }
        public ObservableRangeCollection<PresetDataViewModelBase> PresetSettings { get => presetSettings; set { presetSettings = value; OnPropertyChanged(nameof(PresetSettings)); } }

        public EditPresetViewModel(Models.Misc.Preset.Preset preset)
        {
            this.preset = preset;
        }
        private void OnChanged()
        {
            IsChanged = true;
        }

        private void LazyEvaluate()
        {
            if (isLoaded)
            {
                return;
            }
            // Set before the worker starts, so toggling off and on again, even during loading,
            // never adds the rows a second time.
            isLoaded = true;
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (object s, DoWorkEventArgs e) =>
            {
                foreach (var item in preset.PresetDatas)
                {
                    switch (item.Data.Type)
                    {
                        case DataType.Bool:
                            // Dispatcher.Invoke blocks the worker until the row is added, which
                            // keeps rows in PresetDatas order. With no running Application,
                            // nothing is added.
                            Application.Current?.Dispatcher.Invoke(() => { PresetSettings.Add(new PresetDataBoolViewModel(item, OnChanged)); });
                            break;
                        case DataType.Int:
                            Application.Current?.Dispatcher.Invoke(() => { PresetSettings.Add(new PresetDataIntViewModel(item, OnChanged)); });
                            break;
                        case DataType.Double:
                            Application.Current?.Dispatcher.Invoke(() => { PresetSettings.Add(new PresetDataDoubleViewModel(item, OnChanged)); });
                            break;
                        default:
                            Application.Current?.Dispatcher.Invoke(() => { PresetSettings.Add(new PresetDataViewModel(item, OnChanged)); });
                            break;
                    }
                }
            };
            worker.RunWorkerAsync();
        }

        public void Save()
        {
            this.Preset.PresetDatas.Clear();
            this.Preset.PresetDatas = presetSettings.Select(pS => pS.GetPresetData()).ToList();
            PresetController.UpdatePreset(this.Preset);
        }
    }
}
