/*
 * Lets the user pick a beam series, edit that series' beams in a grid and save the changes through
 * BeamController. Series identifiers are loaded in the background into the beamIdentifier
 * collection when the control is loaded. Choosing a series runs UpdateSeriesSelection, which
 * replaces Beams and builds one grid column per dimension of the first beam.
 * Beams_CollectionChanged records adds and removes in AddedBeams and DeleteBeams. Save_Click sends
 * the deletes first, then the posts, then puts every remaining beam, and finally reloads the
 * series.
 */
using MaterialDesignThemes.Wpf;
using Microsoft.Win32;
using ProfileManager.GUI.Images.SVG;
using ProfileManager.Models.Profile;
using ProfileManager.Service.Access.User;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ProfileManager.GUI.Profile.UserControls {
    /// <summary>
    /// Interaction logic for BeamEditSeriesPage.xaml
    /// </summary>
    public partial class BeamEditSeriesPage : UserControl, INotifyPropertyChanged {
        /// <summary>
        /// The background loader is given this instance in the constructor, so this is the
        /// collection it fills when the control loads.
        /// </summary>
        private ObservableCollection<BeamIdentifier> beamIdentifier = new ObservableCollection<BeamIdentifier>();

        /// <summary>
        /// Exposes the selected series' standards as one string: the getter returns null when
        /// nothing is selected, and the setter requires a selection.
        /// </summary>
        public string Standards {
            get {
                BeamIdentifier SelectedBeamIdnetiefer = (BeamIdentifier)this.SeriesSelection?.SelectedItem;
                return SelectedBeamIdnetiefer?.StandardDisplay;
            }
            set {
                ((BeamIdentifier)SeriesSelection.SelectedItem).BeamStandards.Clear();
                // The setter rebuilds the list from a comma split with no trimming, so "A,B" gives
                // standards "A" and "B", while "A, B" gives "A" and " B".
                foreach (string s in value.Split(',')) {
                    ((BeamIdentifier)SeriesSelection.SelectedItem).BeamStandards.Add(new BeamIdentifierStandard() {
                        Standard = new Models.Profile.Standard() {
                            Name = s
                        }
                    });
                }
                OnPropertyChanged(nameof(Standards));
            }
        }

        /// <summary>
        /// Keeps the pending-change lists in step with edits to Beams; Replace and Move actions are
        /// ignored.
        /// </summary>
        private void Beams_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
            switch (e.Action) {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add: {
                        foreach (object beamObject in e.NewItems) {
                            Beam beam = beamObject as Beam;
                            if (beam != null) {
                                AddedBeams.Add(beam);
                            }
                        }
                        break;
                    }
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove: {
                        foreach (object beamObject in e.OldItems) {
                            Beam beam = beamObject as Beam;
                            // A removed beam that was added since the last save only leaves
                            // AddedBeams, so nothing is sent for it; a removed beam that was
                            // already loaded is queued for deletion.
                            if (beam != null && !AddedBeams.Remove(beam)) {
                                DeleteBeams.Add(beam);
                            }
                        }
                        break;
                    }
                // Clearing Beams raises Reset, which drops all pending adds and deletes.
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset: {
                        AddedBeams.Clear();
                        DeleteBeams.Clear();
                        break;
                    }
            }
        }

        public ObservableCollection<BeamIdentifier> BeamIdentifier {
            get => beamIdentifier;
            set {
                beamIdentifier = value;
                OnPropertyChanged(nameof(BeamIdentifier));
            }
        }

        /// <summary>
        /// Pending changes that Save_Click sends and then clears.
        /// </summary>
        private List<Beam> DeleteBeams = new List<Beam>();
        private List<Beam> AddedBeams = new List<Beam>();
        /// <summary>
        /// Rebuilt on every save from the current Beams, so it holds nothing between saves.
        /// </summary>
        private List<Beam> ChangedBeams = new List<Beam>();

        public event PropertyChangedEventHandler PropertyChanged;

        private ObservableCollection<Beam> beams;

        public ObservableCollection<Beam> Beams {
            get => this.beams;
            set {
                this.beams = value;
                OnPropertyChanged(nameof(Beams));
            }
        }

        /// <summary>
        /// The loader is created before InitializeComponent, and DataContext is set to the control
        /// itself so the XAML bindings resolve against these properties.
        /// </summary>
        public BeamEditSeriesPage() {
            this.backgroundIdentifierLoader = new Helper.BackgroundDataLoader<BeamIdentifier>(this.beamIdentifier);
            this.InitializeComponent();
            this.DataContext = this;
            if (this.SeriesSelection.Items.Count > 0) {
                // Selects the item at index 1, which is the second entry.
                this.SeriesSelection.SelectedIndex = 1;
            }
            this.Loaded += this.BeamEditSeriesPage_Loaded;
        }
        /// <summary>
        /// Loaded can fire again whenever the control re-enters the visual tree, so the list is
        /// cleared first to avoid duplicate identifiers.
        /// </summary>
        private void BeamEditSeriesPage_Loaded(object sender, RoutedEventArgs e) {
            this.beamIdentifier.Clear();
            this.backgroundIdentifierLoader.LoadWithWait(BeamIdentifierController.GetBeamIdentifierDistinctBySeries);
        }
        private Helper.BackgroundDataLoader<BeamIdentifier> backgroundIdentifierLoader;
        private bool isSaving;

        /// <summary>
        /// The isSaving flag stops a second click from starting another save while the awaited
        /// calls run. If any call throws, the finally block still resets the flag, but the pending
        /// lists are left unchanged.
        /// </summary>
        private async void Save_Click(object sender, RoutedEventArgs e) {
            if (isSaving) {
                return;
            }
            isSaving = true;
            try {
                // Each list is copied with ToList before it is iterated. The deleted beams all
                // came from loaded data, and ID.Value requires each of them to carry an ID.
                foreach (Beam Beam in DeleteBeams.ToList()) {
                    await BeamController.DeleteBeam(Beam.ID.Value);
                }
                foreach (Beam Beam in AddedBeams.ToList()) {
                    await BeamController.PostBeam(Beam);
                }
                // Every current beam whose ID matches no added beam is put, whether it was edited
                // or not. For example, with loaded beams A and B and a new beam C in AddedBeams,
                // only A and B are sent with PutBeam.
                ChangedBeams = Beams.Where(B => !(AddedBeams.Any(badded => badded.ID == B.ID))).ToList();
                foreach (Beam Beam in ChangedBeams.ToList()) {
                    await BeamController.PutBeam(Beam);
                }
                DeleteBeams.Clear();
                AddedBeams.Clear();
                ChangedBeams.Clear();
                // Reloads the series so the grid shows the saved data and the new collection is
                // subscribed again.
                this.UpdateSeriesSelection();
            } finally {
                isSaving = false;
            }
        }

        /// <summary>
        /// Opens a file dialog with no filter. The dialog starts at the current part path when that
        /// file exists, and the chosen file is written back to the selected identifier.
        /// </summary>
        private async void PartBrowser(object sender, RoutedEventArgs e) {
            BeamIdentifier beamIdentifier = this.SeriesSelection.SelectedItem as BeamIdentifier;
            if (beamIdentifier != null) {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Title = Properties.Resources.BeamAddSeries_PartPathBrowser;
                openFileDialog.FileName = File.Exists(beamIdentifier.PartPath) ? Path.GetFileName(beamIdentifier.PartPath) : "";
                if (File.Exists(beamIdentifier.PartPath))
                    openFileDialog.InitialDirectory = Path.GetDirectoryName(beamIdentifier.PartPath);


                if (openFileDialog.ShowDialog() == true) {
                    beamIdentifier.PartPath = openFileDialog.FileName;
                }
            }
        }

        private async void ImageBrowser(object sender, RoutedEventArgs e) {
            BeamIdentifier beamIdentifier = this.SeriesSelection.SelectedItem as BeamIdentifier;
            if (beamIdentifier != null) {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Title = Properties.Resources.BeamAddSeries_ImagePathBrowser;
                openFileDialog.FileName = File.Exists(beamIdentifier.ImagePath) ? Path.GetFileName(beamIdentifier.ImagePath) : "";
                // Limits the selectable files to .svg images.
                openFileDialog.Filter = "Image files (*svg)|*.svg";
                if (File.Exists(beamIdentifier.ImagePath))
                    openFileDialog.InitialDirectory = Path.GetDirectoryName(beamIdentifier.ImagePath);


                if (openFileDialog.ShowDialog() == true) {
                    ((BeamIdentifier)this.SeriesSelection.SelectedItem).ImagePath = openFileDialog.FileName;
                }
            }
        }

        /// <summary>
        /// Does nothing when ProfileManagerDialog.Window is null.
        /// </summary>
        private void Close(object sender, RoutedEventArgs e) {
            ProfileManagerDialog.Window?.Close();
        }

        private void OnPropertyChanged(string name) {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        private void SeriesSelected(object sender, SelectionChangedEventArgs e) {
            this.UpdateSeriesSelection();
        }
        /// <summary>
        /// Called when the selection changes and after each save.
        /// </summary>
        private void UpdateSeriesSelection() {
            // Clearing the old collection raises Reset through the still-attached handler, which
            // empties AddedBeams and DeleteBeams. Switching series therefore discards unsaved adds
            // and deletes.
            this.Beams?.Clear();

            if (this.SeriesSelection.SelectedItem is BeamIdentifier) {
                // The handler is attached after the collection is filled, so the loaded beams are
                // not counted as added.
                this.Beams = new ObservableCollection<Beam>(BeamController.GetFullBeamsByBeamIdendtifier((BeamIdentifier)this.SeriesSelection.SelectedItem).ToList());
                Beams.CollectionChanged += Beams_CollectionChanged;

                // The grid starts with a Size column and then gets one column per dimension of the
                // first beam, bound by index. For example, dimensions [h, b] give the columns
                // Size, h (BeamDimensions[0].Value) and b (BeamDimensions[1].Value). Every beam
                // must list its dimensions in the same order.
                this.DimensionGrid.Columns.Clear();
                this.DimensionGrid.Columns.Add(new DataGridTextColumn() { Header = "Size", Binding = new System.Windows.Data.Binding("Size"), MaxWidth = 200, MinWidth = 100 });
                // An empty series gets only the Size column.
                if (Beams.Count > 0) {
                    int i = 0;
                    foreach (BeamDimension Dimension in this.Beams[0].BeamDimensions) {
                        this.DimensionGrid.Columns.Add(new DataGridTextColumn() { Header = Dimension.Dimension.Name, Binding = new System.Windows.Data.Binding(string.Format("BeamDimensions[{0}].Value", i)), MaxWidth = 200, MinWidth = 100 });
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the first beam as a template, copying its dimension values and names into new
        /// Dimension objects. The new size is named after the series plus " New Size". Adding the
        /// beam raises the Add action, which records it in AddedBeams. Nothing happens when no
        /// beams are loaded.
        /// </summary>
        private void AddBeam(object sender, RoutedEventArgs e) {
            if (this.Beams != null && Beams.Count > 0) {
                ObservableCollection<BeamDimension> NewDimension = new ObservableCollection<BeamDimension>();
                foreach (BeamDimension Dimension in this.Beams[0].BeamDimensions) {
                    NewDimension.Add(new BeamDimension() { Value = Dimension.Value, Dimension = new Dimension() { Name = Dimension.Dimension.Name } });
                }
                this.Beams.Add(new Beam() { BeamIdentifier = this.Beams[0].BeamIdentifier, IdentifierID = Beams[0].BeamIdentifier.ID, BeamDimensions = NewDimension, IsFavorite = false, IsVisible = true, Size = Beams[0].BeamIdentifier.Series + " New Size" });
            }
        }

        /// <summary>
        /// Updates the status icon and tooltip for whichever path of the selected identifier
        /// changed. An existing ToolTip is reused by replacing its content, and a new one is
        /// created only when none exists.
        /// </summary>
        private void BeamIdentifier_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            BeamIdentifier beamIdentifier = this.SeriesSelection.SelectedItem as BeamIdentifier;
            if (beamIdentifier != null) {
                switch (e.PropertyName) {
                    case nameof(beamIdentifier.PartPath): {
                            // A part path is accepted as soon as the file exists, with no check on
                            // its type.
                            if (File.Exists(beamIdentifier.PartPath)) {
                                this.PartPathStatus.Source = TempSvgImages.FileAccepted;
                                if (this.PartPathStatus.ToolTip is ToolTip) {
                                    ((ToolTip)this.PartPathStatus.ToolTip).Content = Properties.Resources.PartSelectAccept;
                                } else {
                                    this.PartPathStatus.ToolTip = new ToolTip() { Content = Properties.Resources.PartSelectAccept };
                                }
                            } else {
                                this.PartPathStatus.Source = TempSvgImages.FileError;
                                if (this.PartPathStatus.ToolTip is ToolTip) {
                                    ((ToolTip)this.PartPathStatus.ToolTip).Content = Properties.Resources.PartSelectError;
                                } else {
                                    this.PartPathStatus.ToolTip = new ToolTip() { Content = Properties.Resources.PartSelectError };
                                }
                            }
                            break;
                        }
                    case nameof(beamIdentifier.ImagePath): {
                            // EndsWith is case-sensitive here, so an existing "x.SVG" file still
                            // gets the warning. An accepted file is also shown in SketchDisplay.
                            if (File.Exists(beamIdentifier.ImagePath) && beamIdentifier.ImagePath.EndsWith(".svg")) {
                                this.ImagePathStatus.Source = TempSvgImages.FileAccepted;
                                if (this.ImagePathStatus.ToolTip is ToolTip) {
                                    ((ToolTip)this.ImagePathStatus.ToolTip).Content = Properties.Resources.ImageSelectAccept;
                                } else {
                                    this.ImagePathStatus.ToolTip = new ToolTip() { Content = Properties.Resources.ImageSelectAccept };
                                }
                                this.SketchDisplay.Source = new Uri(beamIdentifier.ImagePath);
                            } else {
                                this.ImagePathStatus.Source = TempSvgImages.FileWarning;
                                if (this.ImagePathStatus.ToolTip is ToolTip) {
                                    ((ToolTip)this.ImagePathStatus.ToolTip).Content = Properties.Resources.ImageSelectWarning;
                                } else {
                                    this.ImagePathStatus.ToolTip = new ToolTip() { Content = Properties.Resources.ImageSelectWarning };
                                }
                                // A missing or non-svg image shows the question-mark placeholder
                                // in place of the sketch.
                                this.SketchDisplay.Source = TempSvgImages.QuestionMark;
                            }
                            break;
                        }
                }
            }
        }
    }
}
