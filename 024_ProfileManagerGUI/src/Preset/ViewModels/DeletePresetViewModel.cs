/*
 * Backs one entry in a preset delete list. Its Delete command first asks for confirmation in a
 * topmost dialog placed at the mouse position. On acceptance it looks the preset up by type and
 * name, deletes it, and then calls the optional callback so the owning list can reload.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Zenledex.Core.GUI;
using ProfileManager.GUI.Helper;
using ProfileManager.GUI.Properties;
using ProfileManager.Helper;
using ProfileManager.Models.Misc.Preset;
using ProfileManager.Service.Access.Misc.Preset;

namespace ProfileManager.GUI.Preset.ViewModels
{
    public class DeletePresetViewModel : ViewModelBase
    {
        private string name;
        private string type;

        /// <summary>
        /// Optional callback that runs only after a confirmed deletion has been awaited. The delete
        /// list passes its own reload method here.
        /// </summary>
        private Action notifyDelete;

        public BaseCommand Delete { get; set; }

        public string Name { get => name; set => name = value; }

        public DeletePresetViewModel(string presetname, string type, Action notifyDelete = null)
        {
            this.name = presetname;
            this.type = type;
            this.notifyDelete = notifyDelete;

            Delete = new BaseCommand(OnDelete);
        }

        private async void OnDelete()
        {
            // A null name skips both the dialog and the deletion.
            if (name != null)
            {
                var window = new DecisionWindow($"{Resources.PresetMananger_Decision_DeleteTitle}", $"{string.Format(Resources.PresetMananger_Decision_Delete, name)}") {Topmost = true};

                var coords = Mouse.GetPosition(null);

                window.WindowStartupLocation = WindowStartupLocation.Manual;
                window.Top = coords.Y;
                window.Left = coords.X;

                window.ShowDialog();
                if (window.IsAccepted)
                {
                    await PresetController.DeletePreset(await PresetController.GetPresetByTypeAndName(type, name));
                    notifyDelete?.Invoke();
                }
            }
        }
    }
}
