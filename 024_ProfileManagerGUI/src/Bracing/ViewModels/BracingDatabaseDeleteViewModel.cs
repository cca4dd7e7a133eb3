/*
 * Lists all bracings with per-row delete and export, plus bulk export to a folder and import from
 * an XML file. The constructor builds the four commands and one child view model per bracing. Each
 * child gets ReloadBracings as its delete callback, plus GetExportPath and IsExportEnabled, so
 * every row uses the parent's current export folder and its enable rule. Setting ExportPath
 * re-queries ExportAll and every row's Export command, and setting ImportPath re-queries Import.
 * After an import or a row delete, the list is rebuilt from the controller.
 */
using Zenledex.Core.GUI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ProfileManager.Models.Bracing;
using Microsoft.Win32;
using FolderBrowserForWPF;
using ProfileManager.Service.Access.Bracing;

namespace ProfileManager.GUI.Bracing.ViewModels
{
    public class BracingDatabaseDeleteViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing fields are read directly by the enable checks and GetExportPath, so rows always
        /// see the latest value.
        /// </summary>
        private string exportPath, importPath;

        public List<BracingDeleteViewModel> Bracings
        {
            get => bracings;
            set
            {
                bracings = value;
                OnPropertyChanged("Bracings");
            }
        }
        /// <summary>
        /// The constructor fills this field directly without raising a notification. ReloadBracings
        /// goes through the setter so bound views refresh.
        /// </summary>
        private List<BracingDeleteViewModel> bracings = new List<BracingDeleteViewModel>();

        public string ExportPath
        {
            get => exportPath;
            set
            {
                exportPath = value;
                OnPropertyChanged("ExportPath");
                // Re-evaluates IsExportEnabled, so the bulk export button follows whether the
                // chosen folder exists.
                ExportAll?.RaiseCanExecuteChanged();
                // Row Export commands share the same enable rule, so each must be re-queried as
                // well.
                ExportPathChanged();
            }
        }

        public string ImportPath
        {
            get => importPath;
            set
            {
                importPath = value;
                OnPropertyChanged("ImportPath");
                Import?.RaiseCanExecuteChanged();
            }
        }

        public BaseCommand ExportAll { get; set; }
        public BaseCommand Import { get; set; }
        public BaseCommand BrowseExport { get; set; }
        public BaseCommand BrowseImport { get; set; }

        public BracingDatabaseDeleteViewModel()
        {
            ExportAll = new BaseCommand(OnExportAll, IsExportEnabled);
            Import = new BaseCommand(OnImport, IsImportEnabled);
            BrowseImport = new BaseCommand(OnBrowseImport);
            BrowseExport = new BaseCommand(OnBrowseExport);

            // Rows are built with the same delegates as in ReloadBracings, so deleting any row
            // rebuilds this list.
            bracings = BracingControlller.GetBracings()
                .Select(bracing => new BracingDeleteViewModel(bracing, ReloadBracings, GetExportPath, IsExportEnabled)).ToList();
        }

        private void ExportPathChanged()
        {
            Bracings.ForEach(bracing => bracing.Export.RaiseCanExecuteChanged());
        }

        private void OnExportAll()
        {
            BracingControlller.Export(ExportPath);
        }

        private void OnImport()
        {
            BracingControlller.Import(ImportPath);
            ReloadBracings();
        }

        private void OnBrowseExport()
        {
            var dialog = new Dialog();
            // A null or empty path falls back to "C:" as the dialog's starting location.
            dialog.FileName = string.IsNullOrEmpty(ExportPath) ? "C:" : ExportPath;
            var result = dialog.ShowDialog();

            if (result == true)
            {
                ExportPath = dialog.FileName;
            }
        }

        private void OnBrowseImport()
        {
            // With CheckFileExists off, the dialog accepts any name. Import only becomes enabled
            // once IsImportEnabled finds a real file.
            var fileDialog = new OpenFileDialog { DefaultExt = ".xml", Filter = "XML Document (.xml)|*.xml", CheckFileExists = false, CheckPathExists = false, FileName = ImportPath };
            var result = fileDialog.ShowDialog();
            if (result == true)
            {
                ImportPath = fileDialog.FileName;
            }
        }

        private bool IsImportEnabled()
        {
            // File.Exists(null) is false, so a null path short-circuits before EndsWith. The
            // extension check is case-sensitive: "a.XML" fails.
            return File.Exists(importPath) && importPath.EndsWith(".xml");
        }

        private bool IsExportEnabled()
        {
            // Null, empty or missing folders all give false, which disables both bulk and row
            // export.
            return Directory.Exists(exportPath);
        }

        private string GetExportPath()
        {
            return exportPath;
        }

        private void ReloadBracings()
        {
            // Assigning a new list raises the change notification. Later ExportPathChanged calls
            // then reach the new rows.
            Bracings = BracingControlller.GetBracings().Select(bracing => new BracingDeleteViewModel(bracing, ReloadBracings, GetExportPath, IsExportEnabled)).ToList();
        }
    }
}
