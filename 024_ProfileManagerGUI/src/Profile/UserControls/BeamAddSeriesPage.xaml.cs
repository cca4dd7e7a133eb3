/*
 * Collects a new beam series from user input and posts it through BeamController, keeping the Save
 * button enabled only while the entries pass validation. The lazily built Beam and BeamDimensions
 * are the shared state behind the data bindings. Changes to the beam identifier, the standards
 * text and the dimension grid all end in ValidateEntries, which shows the first missing item and
 * sets Save.IsEnabled. After a post, the page swaps in a fresh beam, moves its PropertyChanged
 * subscription to it and resets DataContext so the controls rebind. The last part and image paths
 * are kept in settings for the next session.
 */
using ProfileManager.Models.Profile;
using ProfileManager.Service.Access;
using ProfileManager.Service.Access.User;
using Zenledex.Core.GUI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Collections.ObjectModel;
using ProfileManager.GUI.Helper;
using ProfileManager.GUI.Properties;

namespace ProfileManager.GUI.Profile.UserControls
{
    /// <summary>
    /// Interaction logic for BeamAddSeriesPage.xaml
    /// </summary>
    public partial class BeamAddSeriesPage : UserControl
    {

        #region BindingValues

        /// <summary>
        /// Comma separated list of standard names, mirrored into the beam identifier's standards
        /// list each time it is set.
        /// </summary>
        public string Standards
        {
            get
            {
                return standards;
            }
            set
            {
                // The list is rebuilt rather than appended to, so assigning "EN,DIN" after "ISO"
                // leaves exactly two entries, EN and DIN. Pieces are not trimmed, so "EN, DIN"
                // stores " DIN" with its leading space.
                Beam.BeamIdentifier.BeamStandards.Clear();
                foreach (string standard in value.Split(','))
                {
                    Beam.BeamIdentifier.BeamStandards.Add(new BeamIdentifierStandard { Standard = new Models.Profile.Standard { Name = standard } });
                }
                standards = value;
                ValidateEntries();
            }
        }

        const string LastSelectedPartPath = "LastSelectedPartPath";
        const string LastSelectedImagePath = "LastSelectedImagePath";

        string standards;

        public Beam Beam
        {
            get
            {
                // Lazily creates the beam on first access, which is also how a new beam appears
                // after Save_Click sets this property to null.
                return beam ?? InitBeam();
            }
            set
            {
                beam = value;
            }
        }

        Beam beam;

        public ObservableCollection<BeamDimension> BeamDimensions
        {
            get
            {
                // Same lazy pattern as Beam: after Save_Click clears the field, the next read
                // restores the four default rows.
                return beamDimensions ?? InitBeamdimensions();
            }
            set
            {
                beamDimensions = value;
            }
        }

        ObservableCollection<BeamDimension> beamDimensions;

        private Beam InitBeam()
        {
            // BeamStandards is created here because the Standards setter clears and fills it
            // without a null check.
            beam = new ProfileManager.Models.Profile.Beam()
            {
                BeamIdentifier = new BeamIdentifier
                {
                    BeamStandards = new List<BeamIdentifierStandard>()
                } 
            };
            return beam;
        }

        private ObservableCollection<BeamDimension> InitBeamdimensions()
        {
            // Default rows for the four dimension names that ValidateEntries looks for, each
            // starting at "0".
            beamDimensions = new ObservableCollection<BeamDimension>()
            {
                    new BeamDimension(){ Value="0", Dimension = new Dimension() { Name = "Height" } },
                    new BeamDimension(){ Value="0", Dimension = new Dimension() { Name = "Width" } },
                    new BeamDimension(){ Value="0", Dimension = new Dimension() { Name = "Mass" } },
                    new BeamDimension(){ Value="0", Dimension = new Dimension() { Name = "U" } }
            };
            return beamDimensions;
        }


        #endregion

        #region constructors

        public BeamAddSeriesPage()
        {
            // Set before InitializeComponent so bindings declared in the XAML resolve against this
            // control from the start.
            DataContext = this;//for correct binding
            
            InitializeComponent();
            // Subscribing before the paths are preloaded lets any change notification from those
            // assignments reach the handler, which sets the status icons for the restored paths.
            // Result blocks until the settings value is read.
            Beam.BeamIdentifier.PropertyChanged += BeamIdentifier_PropertyChanged;
            //pre load values from settings
            Beam.BeamIdentifier.PartPath = SettingsController.GetSettingValue(LastSelectedPartPath).Result;
            Beam.BeamIdentifier.ImagePath = SettingsController.GetSettingValue(LastSelectedImagePath).Result;
        }

        #endregion
        
        #region Events
        
        /// <summary>
        /// Updates the status icon, tooltip and preview for the path that changed. Every identifier
        /// property change, not only the two paths, ends in ValidateEntries.
        /// </summary>
        private void BeamIdentifier_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "PartPath":
                    if(File.Exists(Beam.BeamIdentifier.PartPath))
                    {

                        PartPathStatus.Source = Images.SVG.TempSvgImages.FileAccepted;
                        //store last selected path
                        SettingsController.SetSettingValue(LastSelectedPartPath, Beam.BeamIdentifier.PartPath);
                        // Reuses an existing ToolTip object and only changes its text. A new one
                        // is created only when none is set yet or the tooltip is not a ToolTip.
                        if (PartPathStatus.ToolTip as ToolTip != null)
                        {
                            (PartPathStatus.ToolTip as ToolTip).Content = Properties.Resources.PartSelectAccept;
                        }
                        else
                        {
                            PartPathStatus.ToolTip = new ToolTip() { Content = Properties.Resources.PartSelectAccept };
                        }
                    }
                    else
                    {
                        PartPathStatus.Source = Images.SVG.TempSvgImages.FileError;
                        if (PartPathStatus.ToolTip as ToolTip != null)
                        {
                            (PartPathStatus.ToolTip as ToolTip).Content = Properties.Resources.PartSelectError;
                        }
                        else
                        {
                            PartPathStatus.ToolTip = new ToolTip() { Content = Properties.Resources.PartSelectError };
                        }
                    }
                    break;
                case "ImagePath":
                    // Accepts only an existing file whose path ends in ".svg". This comparison is
                    // case sensitive, so "sketch.SVG" takes the warning branch.
                    if (File.Exists(Beam.BeamIdentifier.ImagePath) && Beam.BeamIdentifier.ImagePath.EndsWith(".svg"))
                    {

                        ImagePathStatus.Source = Images.SVG.TempSvgImages.FileAccepted;
                        //store last selected path
                        SettingsController.SetSettingValue(LastSelectedImagePath, Beam.BeamIdentifier.ImagePath);
                        if (ImagePathStatus.ToolTip as ToolTip != null)
                        {
                            (ImagePathStatus.ToolTip as ToolTip).Content = Properties.Resources.ImageSelectAccept;
                        }
                        else
                        {
                            ImagePathStatus.ToolTip = new ToolTip() { Content = Properties.Resources.ImageSelectAccept };
                        }
                        
                        //update preview
                        SketchDisplay.Source = new Uri(Beam.BeamIdentifier.ImagePath);
                    }
                    else
                    {
                        //image path error
                        ImagePathStatus.Source = Images.SVG.TempSvgImages.FileWarning;
                        if(ImagePathStatus.ToolTip as ToolTip != null)
                        {
                            (ImagePathStatus.ToolTip as ToolTip).Content = Properties.Resources.ImageSelectWarning;
                        }
                        else 
                        {
                        ImagePathStatus.ToolTip = new ToolTip() { Content = Properties.Resources.ImageSelectWarning };
                        }
                        SketchDisplay.Source = Images.SVG.TempSvgImages.QuestionMark;

                    }
                    break;
            }
            ValidateEntries();
        }

        private async void Save_Click(object sender, RoutedEventArgs e)
        {
            // Series and text are joined without a separator, so series "HEA" gives the size
            // "HEAdefault Size".
            Beam.Size = $"{Beam.BeamIdentifier.Series}default Size";
            //store new created beam
            List<BeamDimension> beamDimensions = new List<BeamDimension>();
            //check if empy rows included
            foreach (BeamDimension item in DimensionGrid.Items)
            {
                // Rows without a value or a dimension name are dropped, for example a row from
                // AddDimension that was never filled in. The list is built from the grid items
                // rather than from BeamDimensions.
                if (item != null && !string.IsNullOrEmpty(item.Value) && item.Dimension != null && !string.IsNullOrEmpty(item.Dimension.Name))
                {
                    beamDimensions.Add(item);
                }
            }
            //assign beam dimensions
            Beam.BeamDimensions = beamDimensions;

            // Posting finishes before the reset below, so the beam that was sent is not replaced
            // while the post is running.
            await BeamController.PostBeam(Beam);

            //Store values for next startup
            SettingsController.SetSettingValue(LastSelectedPartPath, Beam.BeamIdentifier.PartPath);
            SettingsController.SetSettingValue(LastSelectedImagePath, Beam.BeamIdentifier.ImagePath);
            
            //reinit beam creation
            Beam.BeamIdentifier.PropertyChanged -= BeamIdentifier_PropertyChanged;
            Beam = null;
            this.beamDimensions = null;
            // Reading Beam inside the setter builds the new beam, which is why the subscription
            // below finds a fresh identifier. "-" is a non-empty value, so the standards check in
            // ValidateEntries passes.
            Standards = "-"; //ValidateEntries() will be called
            Beam.BeamIdentifier.PropertyChanged += BeamIdentifier_PropertyChanged;
            // Rebind so the controls target the new beam and dimension collection.
            DataContext = null;
            // Clearing first matters because assigning the same object again would not refresh the
            // bindings.
            DataContext = this;
        }

        private async void PartBrowser(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Title = Properties.Resources.BeamAddSeries_PartPathBrowser;
            // The file name and start folder are filled in only when the current path points to an
            // existing file. Otherwise the dialog opens with an empty name.
            dlg.FileName = File.Exists(Beam.BeamIdentifier.PartPath) ? Path.GetFileName(Beam.BeamIdentifier.PartPath) : "";
            if (File.Exists(Beam.BeamIdentifier.PartPath))
            {
                dlg.InitialDirectory = Path.GetDirectoryName(Beam.BeamIdentifier.PartPath);
            }

            if (dlg.ShowDialog() == true)
            {
                // Assigning the chosen file raises the identifier's change handling, which checks
                // the file and stores the path.
                Beam.BeamIdentifier.PartPath = dlg.FileName;
            }
        }

        private async void ImageBrowser(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Title = Properties.Resources.BeamAddSeries_ImagePathBrowser;
            dlg.FileName = File.Exists(Beam.BeamIdentifier.ImagePath) ? Path.GetFileName(Beam.BeamIdentifier.ImagePath) : "";
            dlg.Filter = "Image files (*svg)|*.svg";
            if (File.Exists(Beam.BeamIdentifier.ImagePath))
            {
                dlg.InitialDirectory = Path.GetDirectoryName(Beam.BeamIdentifier.ImagePath);
            }

            if (dlg.ShowDialog() == true)
            {
                // Same flow as PartBrowser, with the dialog limited to svg files.
                Beam.BeamIdentifier.ImagePath = dlg.FileName;
            }
        }        
        
        private void Close(object sender, RoutedEventArgs e)
        {
            // Does nothing when no dialog window is set.
            ProfileManagerDialog.Window?.Close();
        }        

        /// <summary>
        /// Method to validate all user entries to set permission to start database action
        /// </summary>
        private void ValidateEntries()
        {
            // Checks run in a fixed order, and only the first failing one sets the hint text, so
            // the user sees one problem at a time. Save stays disabled unless every check passes.
            bool canStartAction = false;
            if (string.IsNullOrEmpty(Beam.BeamIdentifier.Series))
            {
                Infotext.Content = Properties.Resources.BeamAddSeries_SeriesHint;
                InfoPicture.Source = ProfileManager.GUI.Images.SVG.TempSvgImages.DefaultError;
            }
            else if (string.IsNullOrEmpty(Beam.BeamIdentifier.PartPath))
            {
                Infotext.Content = Properties.Resources.BeamAddSeries_PartPathHint;
                InfoPicture.Source = ProfileManager.GUI.Images.SVG.TempSvgImages.DefaultError;
            }
            else if (string.IsNullOrEmpty(Standards))
            {
                Infotext.Content = Properties.Resources.BeamAddSeries_StandardHint;
                InfoPicture.Source = ProfileManager.GUI.Images.SVG.TempSvgImages.DefaultError;
            }
            else if (string.IsNullOrEmpty(Beam.BeamIdentifier.Type))
            {
                Infotext.Content = Properties.Resources.BeamAddSeries_TypeHint;
                InfoPicture.Source = ProfileManager.GUI.Images.SVG.TempSvgImages.DefaultError;
            }
            else if (string.IsNullOrEmpty(Beam.BeamIdentifier.DSTVType))
            {
                Infotext.Content = Properties.Resources.BeamAddSeries_DSTVHint;
                InfoPicture.Source = ProfileManager.GUI.Images.SVG.TempSvgImages.DefaultError;
            }
            else if(BeamDimensions.Count == 0)
            {
                Infotext.Content = Properties.Resources.BeamAddSeries_DimensionEmptyHint;
                InfoPicture.Source = ProfileManager.GUI.Images.SVG.TempSvgImages.DefaultError;
            }
            else if (!BeamDimensions.Any(BD => BD.Dimension.Name == "Height") && !BeamDimensions.Any(BD => BD.Dimension.Name == "Width") && !BeamDimensions.Any(BD => BD.Dimension.Name == "U") && !BeamDimensions.Any(BD => BD.Dimension.Name == "Mass"))
            {
                Infotext.Content = Properties.Resources.BeamAddSeries_NeccessaryDimensionHint;
                InfoPicture.Source = ProfileManager.GUI.Images.SVG.TempSvgImages.DefaultError;
            }
            else
            {
                Infotext.Content = "";
                InfoPicture.Source = ProfileManager.GUI.Images.SVG.TempSvgImages.DefaultSuccess;
                canStartAction = true;
            }

            Save.IsEnabled = canStartAction;
        }

        private void AddDimension(object sender, RoutedEventArgs e)
        {
            // The new row has an empty Dimension, so it counts toward BeamDimensions.Count but is
            // skipped by Save_Click until it has a name and a value.
            BeamDimensions.Add(new BeamDimension() { Dimension = new Dimension() });
        }

        private void DimensionGrid_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            // Revalidates after grid edits, because adding or renaming dimension rows does not
            // pass through the identifier's PropertyChanged handler.
            ValidateEntries();
        }

        private void DimensionGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            ValidateEntries();
        }

        #endregion
    }
}
