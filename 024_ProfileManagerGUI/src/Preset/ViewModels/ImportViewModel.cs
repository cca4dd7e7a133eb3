/*
 * Imports presets from an XML dump. Browse, or a direct binding to ImportPath, picks the file, and
 * the Import command reads it through the controller. The outcome is shown in a message box and
 * written to the log.
 */
using Zenledex.Core.GUI;
using Microsoft.Win32;
using ProfileManager.Helper;
using ProfileManager.Service.Access.Misc.Preset;
using System;
using System.IO;
using System.Windows;

namespace ProfileManager.GUI.Preset.ViewModels
{
    public class ImportViewModel : ViewModelBase
    {
        private string importPath;

        public string ImportPath
        {
            get => importPath; set
            {
                this.importPath = value;
                OnPropertyChanged(nameof(ImportPath));
                // Re-evaluates IsImportFileSelected so the Import button is enabled only for an
                // existing file. This needs Import to exist, so the path must not be set before
                // the constructor has run.
                Import.RaiseCanExecuteChanged();
            }
        }


        public BaseCommand Browse { get; set; }
        public BaseCommand Import { get; set; }

        private bool IsImportFileSelected()
        {
            // Checked whenever the command asks CanExecute: the path must be non-empty and point
            // to a file that exists at that moment.
            if (!string.IsNullOrEmpty(importPath) && File.Exists(importPath))
            {
                return true;
            }
            return false;
        }

        public ImportViewModel()
        {
            Browse = new BaseCommand(OnBrowse);
            Import = new BaseCommand(OnImport, IsImportFileSelected);
        }

        private async void OnImport()
        {
            try
            {
                // An empty path returns without logging or showing a message.
                if (string.IsNullOrEmpty(importPath))
                {
                    return;
                }

                Log.Write("Start Import");

                await PresetController.ReadDump(importPath);

                MessageBox.Show("Import finished.", "Info");

                Log.Write("Import finished.");
            }
            catch (Exception ex)
            {

                // Failures are logged in detail, but the user gets only a generic message without
                // the exception text.
                Log.Write("Unknown error.", LogLevel.Error);
                Log.Write("Error Message : " + ex.Message);
                Log.Write("Stack-Trace : " + ex.StackTrace);
                if (ex.InnerException != null)
                {
                    Log.Write($"Inner Excelption : {ex.InnerException}");
                }

                MessageBox.Show("Import was not successfully.", "Error");
            }
        }

        private void OnBrowse()
        {
            // Existence checks are off in the dialog. IsImportFileSelected still keeps Import
            // disabled until the chosen path exists.
            var openDialog = new OpenFileDialog()
            {
                DefaultExt = ".xml",
                Filter = "XML Document (.xml)|*.xml",
                CheckFileExists = false,
                CheckPathExists = false,
                FileName = ImportPath
            };
            var result = openDialog.ShowDialog();
            if (result.HasValue && result.Value)
            {
                ImportPath = openDialog.FileName;
            }
        }
    }
}
