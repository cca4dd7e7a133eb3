/*
 * Wraps one bracing model as a list row with Delete and Export commands. Delete removes the
 * bracing through the controller by ID, then runs the optional callback supplied by the owner.
 * Export writes this bracing into the folder returned by the optional getExportPath delegate, and
 * exportEnabled is passed on as the command's enable check.
 */
using Zenledex.Core.GUI;
using System;
using System.IO;
using ProfileManager.Service.Access.Bracing;
using BracingModel = ProfileManager.Models.Bracing.Bracing;

namespace ProfileManager.GUI.Bracing.ViewModels
{
    public class BracingDeleteViewModel : ViewModelBase
    {
        private BracingModel bracing;

        public BracingModel Bracing { get => bracing; }

        public string Name
        {
            get => bracing.Name;
        }

        private Action OnDeleteNotifier;
        private Func<string> GetExportPath;

        public BracingDeleteViewModel(BracingModel bracing, Action OnDeleteNotifier = null, Func<string> getExportPath = null, Func<bool> exportEnabled = null)
        {
            GetExportPath = getExportPath;

            this.bracing = bracing;
            this.OnDeleteNotifier = OnDeleteNotifier;
            Delete = new BaseCommand(OnDelete);
            Export = new BaseCommand(OnExport, exportEnabled);
        }

        public BaseCommand Delete { get; set; }
        public BaseCommand Export { get; set; }

        private async void OnDelete()
        {
            // The callback runs only after the deletion finishes. The bracing must have an ID, or
            // .Value throws.
            await BracingControlller.DeleteBracing(bracing.ID.Value);
            OnDeleteNotifier?.Invoke();
        }

        private void OnExport()
        {
            string path = GetExportPath?.Invoke();
            // A missing delegate gives a null path, and Directory.Exists(null) is false, so
            // nothing is exported.
            if (Directory.Exists(path))
            {
                BracingControlller.ExportSingleBracing(path, bracing.ID.Value);
            }
        }
    }
}
