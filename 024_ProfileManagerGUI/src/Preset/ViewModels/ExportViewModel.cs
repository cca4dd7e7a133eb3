/*
 * Exports presets to an XML dump chosen by the user. Browse fills ExportPath from a file dialog.
 * Export writes either a dump of every preset or, when ExportOnlyOneType is set and a type is
 * chosen, a dump of that type only. Results and failures are shown in a message box and written to
 * the log.
 */
using Zenledex.Core.GUI;
using Microsoft.Win32;
using ProfileManager.Helper;
using ProfileManager.Service.Access.Misc.Preset;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;

namespace ProfileManager.GUI.Preset.ViewModels
{
    public class ExportViewModel : ViewModelBase
    {
        private string exportPath;
        private bool exportOnlyOneType;
        private string typeName;

        public string ExportPath
        {
            get => exportPath; set
            {
                this.exportPath = value;
                OnPropertyChanged(nameof(ExportPath));
            }
        }

        public BaseCommand Export { get; set; }

        public BaseCommand Browse { get; set; }

        public bool ExportOnlyOneType
        {
            get => exportOnlyOneType; set
            {
                this.exportOnlyOneType = value;
                OnPropertyChanged(nameof(ExportOnlyOneType));
            }
        }

        public string TypeName
        {
            get => typeName; set
            {
                this.typeName = value;
                OnPropertyChanged(nameof(TypeName));
            }
        }

        public ObservableCollection<string> Types { get; set; } = new ObservableCollection<string>();

        public ExportViewModel()
        {
            Export = new BaseCommand(OnExport);
            Browse = new BaseCommand(OnBrowse);

            // Type names are read only here, so types added later appear only in a new instance.
            foreach (var item in PresetIdentifierController.GetTypeNames())
            {
                Types.Add(item);
            }
        }

        private async void OnExport()
        {
            // An empty path only shows a message; nothing is logged or exported.
            if (string.IsNullOrEmpty(ExportPath))
            {
                MessageBox.Show($"No Export path selected.");
            }
            else
            {
                try
                {
                    Log.Write("Exprot Startet");
                    // Ticking the box without choosing a type falls back to the full dump instead
                    // of failing.
                    if (ExportOnlyOneType && !string.IsNullOrEmpty(typeName))
                    {
                        await PresetController.CreateDumpOfType(TypeName, ExportPath);
                    }
                    else
                    {
                        await PresetController.CreateDump(ExportPath);
                    }
                    MessageBox.Show("Export finished.", "Info");
                    Log.Write($"Export to {ExportPath} finished");
                }
                catch (Exception ex)
                {
                    // A failure from either dump call lands here. The message, stack trace and any
                    // inner exception are logged before the user sees the error text.
                    Log.Write("Unknown error.", LogLevel.Error);
                    Log.Write("Error Message : " + ex.Message);
                    Log.Write("Stack-Trace : " + ex.StackTrace);
                    if (ex.InnerException != null)
                    {
                        Log.Write($"Inner Excelption : {ex.InnerException}");
                    }
                    MessageBox.Show($"Export failed: {ex.Message}", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        private void OnBrowse()
        {
            // Both existence checks are off, so the user can name a file that doesn't exist yet,
            // as an export target often is. The current path is prefilled.
            var openDialog = new OpenFileDialog()
            {
                DefaultExt = ".xml",
                Filter = "XML Document (.xml)|*.xml",
                CheckFileExists = false,
                CheckPathExists = false,
                FileName = ExportPath
            };
            var result = openDialog.ShowDialog();
            // ShowDialog returns a nullable bool, so cancelling or closing the dialog leaves
            // ExportPath untouched.
            if (result.HasValue && result.Value)
            {
                ExportPath = openDialog.FileName;
            }
        }
    }
}
