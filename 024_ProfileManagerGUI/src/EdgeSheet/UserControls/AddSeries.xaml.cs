/*
 * Builds and saves a new edge-sheet series from a form. The EdgeSheetElement property lazily
 * creates a blank element with one default dimension. The browse handlers fill in its part and
 * image paths, and AddNewDimension appends dimension rows. Save copies the chosen files into
 * shared cache folders, hands the element to the controller, and then replaces it with a fresh
 * blank one for the next entry. Close shuts the hosting dialog window.
 */
using Microsoft.Win32;
using ProfileManager.GUI.Properties;
using ProfileManager.Models.EdgeSheet;
using ProfileManager.Service.Access.EdgeSheet;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace ProfileManager.GUI.EdgeSheet.UserControls
{
    public partial class AddSeries : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private EdgeSheetElement edgeSheetElement;
        public EdgeSheetElement EdgeSheetElement
        {
            // Reading the property while the field is null creates and stores a blank element, so
            // callers never get null. This means a plain read can also raise PropertyChanged.
            get => edgeSheetElement ?? InitEdgeSheetElement();
            set
            {
                edgeSheetElement = value;
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(EdgeSheetElement)));
            }
        }

        /// <summary>
        /// Overwrites the field with a default element and notifies bindings, so it serves both as
        /// lazy creation and as a reset after saving. The default has empty size, paths and series,
        /// the Default type, and one dimension named "Dimension" with value "0".
        /// </summary>
        private EdgeSheetElement InitEdgeSheetElement()
        {

            this.edgeSheetElement = new EdgeSheetElement()
            {
                IsFavorite = false,
                Size = "",
                EdgeSheetIdentifier = new EdgeSheetIdentifier()
                {ImagePath = "",
                PartPath = "",
                EdgeSheetType = EdgeSheetType.Default,
                Series = ""
                },
                EdgeSheetDimensions = new ObservableCollection<EdgeSheetDimension>()
                {
                    new EdgeSheetDimension()
                    {
                        Dimension = new Models.EdgeSheet.Dimension()
                        {
                           Name = "Dimension",
                           Type = DimensionType_EdgeSheet.Default
                        },
                        Value = "0"
                    }
                }
            };
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(EdgeSheetElement)));
            return this.edgeSheetElement;
        }

        public AddSeries()
        {
            InitializeComponent();
            Loaded += AddSeries_Loaded;
        }

        private void AddSeries_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void AddNewDimension(object sender, RoutedEventArgs e)
        {
            // Goes through the property, so if no element exists yet, a blank one with its own
            // default row is created first and this row becomes the second.
            EdgeSheetElement.EdgeSheetDimensions.Add(
                    new EdgeSheetDimension()
                    {
                        Value = "0",
                        Dimension = new Models.EdgeSheet.Dimension()
                        {
                            Name = "Dimension",
                            Type = DimensionType_EdgeSheet.Default
                        }
                    }
                );
        }

        private void Save(object sender, RoutedEventArgs e)
        {
            // Size is derived from the series; for example, series "A20" gives "A20_Default".
            EdgeSheetElement.Size = EdgeSheetElement.EdgeSheetIdentifier.Series + "_Default";
            // One GUID per save names both the template copy and the image copy. This keeps the
            // two paired and gives repeated saves of the same series distinct names.
            var templateGuid = Guid.NewGuid().ToString();
            // The caches live under the machine-wide common application data folder, in Templates
            // and Image subfolders of a fixed directory.
            var progrDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            var templateCacheDir = Path.Combine(progrDir, "Zenledex", "Templates");
            var imageCacheDir = Path.Combine(progrDir, "Zenledex", "Image");

            if (!Directory.Exists(templateCacheDir))
                Directory.CreateDirectory(templateCacheDir);
            if (!Directory.Exists(imageCacheDir))
                Directory.CreateDirectory(imageCacheDir);

            string path1 = EdgeSheetElement.EdgeSheetIdentifier.PartPath;
            // Holds only the extension of the part file, dot included, so the copy keeps its file
            // type. For example, series A20 with extension .x gives A20-{guid}.x.
            string filename = Path.GetExtension(path1);
            string templateCachePath = Path.Combine(templateCacheDir, EdgeSheetElement.EdgeSheetIdentifier.Series +"-"+ templateGuid + filename);
            // File.Copy is called without overwrite; the fresh GUID makes the target name new.
            File.Copy(path1, templateCachePath);


            // From here on the element references the cached copy rather than the file the user
            // picked.
            this.edgeSheetElement.EdgeSheetIdentifier.PartPath = templateCachePath;
            // The image is optional. An empty or nonexistent path is skipped and ImagePath is left
            // unchanged.
            if (!string.IsNullOrEmpty(EdgeSheetElement.EdgeSheetIdentifier.ImagePath) && File.Exists(EdgeSheetElement.EdgeSheetIdentifier.ImagePath))
            {
                // Only paths ending in ".svg" (a case-sensitive check) are copied into the image
                // cache; any other image keeps its original path.
                if (EdgeSheetElement.EdgeSheetIdentifier.ImagePath.EndsWith(".svg"))
                {
                    string imageCachePath = Path.Combine(imageCacheDir, EdgeSheetElement.EdgeSheetIdentifier.Series + "-" + templateGuid + ".svg");
                    File.Copy(EdgeSheetElement.EdgeSheetIdentifier.ImagePath, imageCachePath);
                    EdgeSheetElement.EdgeSheetIdentifier.ImagePath = imageCachePath;
                }
            }
            // The element is stored only after both copies, so the controller receives the cache
            // paths.
            EdgeSheetElementController.AddEdgeSheetElement(EdgeSheetElement);
            // Resets the form to a new blank element, so the saved instance is no longer held by
            // this control.
            InitEdgeSheetElement();
        }

    
        private async void ImageBrowser(object sender, RoutedEventArgs e)
        {
            var fileDialog = new OpenFileDialog();
            fileDialog.Title = ProfileManager.GUI.Properties.Resources.SelectImagePath;
            // Pre-fills the file name only when the current file exists; otherwise the field
            // starts blank.
            fileDialog.FileName = !File.Exists(EdgeSheetElement.EdgeSheetIdentifier.ImagePath) ? "" : Path.GetFileName(EdgeSheetElement.EdgeSheetIdentifier.ImagePath);
            // Limits the choice to SVG files, the only image format Save copies into the cache.
            fileDialog.Filter = "Image files (*.svg)|*.svg";

            if (File.Exists(EdgeSheetElement.EdgeSheetIdentifier.ImagePath))
            {
                fileDialog.InitialDirectory = Path.GetDirectoryName(EdgeSheetElement.EdgeSheetIdentifier.ImagePath);
            }
            // ShowDialog returns a nullable bool. Only an explicit true updates the path, so
            // cancelling keeps the previous value.
            if (fileDialog.ShowDialog() == true)
            {
                EdgeSheetElement.EdgeSheetIdentifier.ImagePath = fileDialog.FileName;  
            }
        }

        private async void PartBrowser(object sender, RoutedEventArgs e)
        {
            // Works like ImageBrowser but for the part file, and sets no filter, so any file type
            // can be chosen.
            var fileDialog = new OpenFileDialog();
            
            fileDialog.Title = ProfileManager.GUI.Properties.Resources.SelectImagePath;
            fileDialog.FileName = !File.Exists(EdgeSheetElement.EdgeSheetIdentifier.PartPath) ? "" : Path.GetFileName(EdgeSheetElement.EdgeSheetIdentifier.PartPath);

            if (File.Exists(EdgeSheetElement.EdgeSheetIdentifier.PartPath))
            {
                fileDialog.InitialDirectory = Path.GetDirectoryName(EdgeSheetElement.EdgeSheetIdentifier.PartPath);
            }
            if (fileDialog.ShowDialog() == true)
            {
                EdgeSheetElement.EdgeSheetIdentifier.PartPath = fileDialog.FileName;
            }
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            // Window is accessed null-conditionally, so when no window is set the click does
            // nothing.
            ProfileManagerDialog.Window?.Close();
        }
    }
}
