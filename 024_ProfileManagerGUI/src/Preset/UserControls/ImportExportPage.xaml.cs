/*
 * Provides a WPF page where the user picks XML file paths and runs a preset export or import
 * through PresetController, logging progress and errors. The properties raise PropertyChanged so
 * bindings refresh. The control also listens to its own PropertyChanged so it can show or hide the
 * type selector when ExportOnlyOneType changes. On Loaded it refills Types from
 * PresetIdentifierController.GetTypeNames and sets the close button's visibility by whether
 * ProfileManagerDialog.Window exists.
 */
using Microsoft.Win32;
using ProfileManager.GUI.Helper;
using ProfileManager.Helper;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using ProfileManager.Service.Access.Misc.Preset;

namespace ProfileManager.GUI.Preset.UserControls
{
    /// <summary>
    /// Interaktionslogik für ImportExportPage.xaml
    /// </summary>
    public partial class ImportExportPage : UserControl, INotifyPropertyChanged
    {
        private string exportPath;
        private string importPath;
        /// <summary>
        /// Created once over the Types collection. Each Loaded event hands it the type-name source.
        /// </summary>
        private BackgroundDataLoader<string> backgroundDataLoaderTypes;
        private bool exportOnlyOnneType;

        public string ExportPath
        {
            get { return this.exportPath; }
            set
            { 
                this.exportPath = value;
                this.OnPropertyChanged("ExportPath");
            }
        }

        public string ImportPath
        {
            get { return this.importPath; }
            set
            {
                this.importPath = value;
                this.OnPropertyChanged("ImportPath");
            }
        }

        /// <summary>
        /// Plain auto-property that raises no notification, so ImportExportPage_Loaded raises
        /// CloseButtonVisibility itself after assigning it.
        /// </summary>
        public Visibility CloseButtonVisibility { get; set; }

        public ObservableCollection<string> Types { get; set; } = new ObservableCollection<string>();

        public bool ExportOnlyOneType
        {
            get { return this.exportOnlyOnneType; }
            set
            {
                this.exportOnlyOnneType = value;
                this.OnPropertyChanged("ExportOnlyOneType");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string Propertyname)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(Propertyname));
        }

        public ImportExportPage()
        {
            this.InitializeComponent();
            // Types is already non-null here because property initializers run before the
            // constructor body.
            this.backgroundDataLoaderTypes = new BackgroundDataLoader<string>(this.Types);

            this.Loaded += this.ImportExportPage_Loaded;
            // Subscribing to its own event ties the ExportOnlyOneType setter to the TypeSelection
            // toggle. InitializeComponent has already created TypeSelection by this point.
            this.PropertyChanged += this.ImportExportPage_PropertyChanged;
        }

        private void ImportExportPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once in WPF, and clearing first keeps the type list from
            // collecting duplicate entries.
            this.Types.Clear();
            this.backgroundDataLoaderTypes.Load(PresetIdentifierController.GetTypeNames);

            if (ProfileManagerDialog.Window == null)
            {
                this.CloseButtonVisibility = Visibility.Collapsed;
            }
            else
            {
                this.CloseButtonVisibility = Visibility.Visible;
            }

            // Required for bindings to see the new value, since the property itself does not
            // notify.
            this.OnPropertyChanged("CloseButtonVisibility");
        }

        private void ImportExportPage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ExportOnlyOneType")
            {
                // Runs only when the value changes, so TypeSelection keeps its XAML-defined
                // visibility until the checkbox is first toggled.
                if (this.ExportOnlyOneType)
                {
                    this.TypeSelection.Visibility = Visibility.Visible;
                }
                else
                {
                    this.TypeSelection.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void OpenExportFileBrowser(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog;
            bool? result;

            // Configure open file dialog box 
            openFileDialog = new OpenFileDialog();
            openFileDialog.DefaultExt = ".xml";
            openFileDialog.Filter = "XML Document (.xml)|*.xml";
            // With both existence checks turned off, the user can type the name of a file that
            // does not exist yet, which an export target needs.
            openFileDialog.CheckFileExists = false;
            openFileDialog.CheckPathExists = false;
            // Pre-fills the dialog with the current path. Cancelling returns false or null, which
            // leaves ExportPath unchanged.
            openFileDialog.FileName = this.ExportPath;

            result = openFileDialog.ShowDialog();

            // Process open file dialog box results 
            if (result == true)
            {
                this.ExportPath = openFileDialog.FileName;
            }
        }

        private void OpenImportFileBrowser(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog;
            bool? result;

            // Configure open file dialog box 
            openFileDialog = new OpenFileDialog();
            openFileDialog.DefaultExt = ".xml";
            openFileDialog.Filter = "XML Document (.xml)|*.xml";
            // Checks are disabled here too, so a missing file can be chosen. Import then quietly
            // does nothing because File.Exists fails.
            openFileDialog.CheckFileExists = false;
            openFileDialog.CheckPathExists = false;
            openFileDialog.FileName = this.ImportPath;

            result = openFileDialog.ShowDialog();

            // Process open file dialog box results 
            if (result == true)
            {
                this.ImportPath = openFileDialog.FileName;
            }
        }

        private void Export(object sender, RoutedEventArgs e)
        {
            try
            {
                // A null or empty path skips the export with no message to the user.
                if (!string.IsNullOrEmpty(this.ExportPath))
                {
                    Log.Write("Starting Export");

                    string file = this.ExportPath;
                    bool oneType = this.ExportOnlyOneType;
                    string type = this.TypeCombobox.SelectedItem as string;

                    // If one-type export is checked but nothing is selected (for example, types
                    // are still loading), this falls through to a full CreateDump.
                    if (oneType == true && !string.IsNullOrEmpty(type))
                    {
                        PresetController.CreateDumpOfType(type, file);
                    }
                    else
                    {
                        PresetController.CreateDump(file);
                    }

                    MessageBox.Show("Export finished.", "Info");
                    Log.Write("Export finished");
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged (message, stack trace, inner exception). The user gets
                // no dialog, and the success box is never shown.
                Log.Write("Unknown error.", LogLevel.Error);
                Log.Write("Error Message : " + ex.Message);
                Log.Write("Stack-Trace : " + ex.StackTrace);
                if (ex.InnerException != null)
                {
                    Log.Write(string.Format("Inner Excelption : {0}", ex.InnerException));
                }
            }
        }

        private void Import(object sender, RoutedEventArgs e)
        {
            try
            {
                // File.Exists returns false for a null, empty or missing path, so each of these is
                // ignored silently.
                if (File.Exists(this.ImportPath))
                {
                    Log.Write("Start Import");

                    PresetController.ReadDump(this.ImportPath);

                    MessageBox.Show("Import finished.", "Info");
                    Log.Write("Import finished.");
                }
            }
            catch (Exception ex)
            {
                Log.Write("Unknown error.", LogLevel.Error);
                Log.Write("Error Message : " + ex.Message);
                Log.Write("Stack-Trace : " + ex.StackTrace);
                if (ex.InnerException != null)
                {
                    Log.Write(string.Format("Inner Excelption : {0}", ex.InnerException));
                }
            }
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            // Uses a null-conditional call because the page may be hosted without the dialog. In
            // that case the close button is collapsed and this does nothing.
            ProfileManagerDialog.Window?.Close();
        }
    }
}
