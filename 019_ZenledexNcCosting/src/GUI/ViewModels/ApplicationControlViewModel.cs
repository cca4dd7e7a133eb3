/*
 * Lets the user pick NC files, choose which processing steps to include and a correction factor,
 * then writes one cost report per file. The constructor loads the machine database and filters the
 * starting paths. The Browse and Delete commands edit FilePaths. OK runs CostingHandler on each
 * listed file with the current Include flags and factor, then empties the list. Cancel empties it
 * without writing anything. OK and Cancel are enabled only while FilePaths has entries, and each
 * command object is created on first read.
 */
using Zenledex.NcCosting.GUI.Commands;
using Zenledex.NcCosting.GUI.Resources;
using Zenledex.NcCosting.GUI.Views;
using Zenledex.NcCosting.Machines;
using Zenledex.NcCosting.Machines.ProcessingSteps;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Zenledex.NcCosting.GUI.ViewModels
{
    public class ApplicationControlViewModel
    {
        /// <summary>
        /// Starts with the constructor's filtered paths. Browse appends to it, Delete removes from
        /// it, and both OK and Cancel empty it.
        /// </summary>
        public ObservableCollection<string> FilePaths { get; set; }
        /// <summary>
        /// Each Include flag is passed for its processing step type to the report call in
        /// CalculateCosts. All of them default to true.
        /// </summary>
        public bool IncludeBore { get; set; } = true;
        public bool IncludeThreadBore { get; set; } = true;
        public bool IncludeSaw { get; set; } = true;
        public bool IncludeBurn { get; set; } = true;
        public bool IncludeMill { get; set; } = true;
        public bool IncludeMark { get; set; } = true;
        /// <summary>
        /// Passed unchanged to every report; the default is 1.0.
        /// </summary>
        public double CorrectionFactor { get; set; } = 1.0;

        ICommand browseFilesCommand;
        ICommand deleteSelectionCommand;
        ICommand openDbCommand;
        ICommand okCommand;
        ICommand cancelCommand;
        /// <summary>
        /// Loads the machine database before any report can be built. Each path is then kept once,
        /// and only if the file exists: a.nc, a.nc and a missing b.nc leave just a.nc. A null list
        /// throws at Distinct.
        /// </summary>
        public ApplicationControlViewModel(List<string> filePaths)
        {
            MachineManager.LoadFromDatabase();
            FilePaths = new ObservableCollection<string>(filePaths.Distinct().Where(File.Exists));
        }

        /// <summary>
        /// Created on first read and reused afterwards; the setter lets a caller replace it.
        /// </summary>
        public ICommand BrowseFilesCommand
        {
            get
            {
                if (browseFilesCommand == null)
                {
                    browseFilesCommand = new GenericCommand(obj => true, obj => BrowseFiles());
                }
                return browseFilesCommand;
            }
            set
            {
                browseFilesCommand = value;
            }
        }

        /// <summary>
        /// Adds the picked paths as they are, without the duplicate and existence filtering the
        /// constructor applies. A cancelled dialog adds nothing.
        /// </summary>
        private void BrowseFiles()
        {
            var filebrowser = new OpenFileDialog();
            filebrowser.Filter = "Numerical Control files (*.nc)|*.nc";
            filebrowser.Multiselect = true;
            var result = filebrowser.ShowDialog();
            if(result.HasValue && result.Value)
            {
                foreach (var path in filebrowser.FileNames)
                {
                    FilePaths.Add(path);
                }
            }
        }

        public ICommand DeleteSelectionCommand
        {
            get
            {
                if (deleteSelectionCommand == null)
                {
                    deleteSelectionCommand = new GenericCommand(
                        obj => true,
                        obj => DeleteSelection(obj)
                        );
                }
                return deleteSelectionCommand;
            }
            set
            {
                deleteSelectionCommand = value;
            }
        }

        /// <summary>
        /// Expects a list of strings. A null argument, a non-list or a non-string item throws
        /// inside the try before any removal, and the method returns with FilePaths unchanged.
        /// </summary>
        private void DeleteSelection(object selectionList)
        {
            try
            {
                // ToList copies the selection first, so the loop does not depend on the passed
                // list, which may change as items leave FilePaths.
                var items = (selectionList as System.Collections.IList).Cast<string>().ToList();
                foreach (var path in items)
                {
                    FilePaths.Remove(path);
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        public ICommand OpenDbCommand
        {
            get
            {
                if (openDbCommand == null)
                {
                    openDbCommand = new GenericCommand(obj => true, obj => OpenDatabaseConfiguration());
                }
                return openDbCommand;
            }
            set
            {
                openDbCommand = value;
            }
        }

        /// <summary>
        /// Opens the configuration window without blocking. Building MainViewModel reloads the
        /// machine database, and any exception there or while creating the view is shown in a
        /// message box instead.
        /// </summary>
        private void OpenDatabaseConfiguration()
        {
            try
            {
                var dbConfigViewModel = new MainViewModel();
                var dbConfigView = new MainView();
                dbConfigView.DataContext = dbConfigViewModel;
                var dbConfigWindow = new Window()
                {
                    Title = "Costing Configuration",
                    Content = dbConfigView,
                    Width = 955,
                    Height = 520
                };
                dbConfigWindow.Show();
            }catch(Exception e)
            {
                MessageBox.Show("Error: Could not open costing database:\n" + e.Message, "Error", MessageBoxButton.OK);
            }
        }

        public ICommand OkCommand
        {
            get
            {
                if (okCommand == null)
                {
                    // OK is enabled only while at least one path is listed.
                    okCommand = new GenericCommand(
                        obj => FilePaths.Any(),
                        obj => CalculateCosts()
                        );
                }
                return okCommand;
            }
            set
            {
                okCommand = value;
            }
        }
        /// <summary>
        /// Opens each path read-only, writes a report beside it and closes the stream before moving
        /// to the next file. An exception from any file ends the loop and leaves the list
        /// uncleared.
        /// </summary>
        private void CalculateCosts()
        {
            foreach(var path in FilePaths)
            {
                using (var inputReadStream = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    CostingHandler.CreateCostingReport(
                        inputReadStream, 
                        Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + " Cost Analysis.xml"),
                        new Dictionary<ProcessingStepType, bool>()
                        {
                            [ProcessingStepType.Bore] = IncludeBore,
                            [ProcessingStepType.ThreadBore] = IncludeThreadBore,
                            [ProcessingStepType.Saw] = IncludeSaw,
                            [ProcessingStepType.Burn] = IncludeBurn,
                            [ProcessingStepType.Mill] = IncludeMill,
                            [ProcessingStepType.Mark] = IncludeMark
                        },
                        CorrectionFactor
                        );
                }
            }
            // Clearing afterwards disables OK and Cancel until new files are added.
            FilePaths.Clear();
        }

        public ICommand CancelCommand
        {
            get
            {
                if(cancelCommand == null)
                {
                    // Cancel uses the same rule as OK: it is enabled only while paths are listed.
                    cancelCommand = new GenericCommand(
                        obj => FilePaths.Any(),
                        obj => Cancel()
                        );
                }
                return cancelCommand;
            }
            set
            {
                cancelCommand = value;
            }
        }
        /// <summary>
        /// Only empties the list; no report is written.
        /// </summary>
        private void Cancel()
        {
            FilePaths.Clear();
        }
    }
}
