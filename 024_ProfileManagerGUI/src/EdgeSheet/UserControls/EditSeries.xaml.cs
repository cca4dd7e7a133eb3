/*
 * Lets the user pick an edge-sheet series, shows its elements in a grid whose columns are built
 * from the first element's dimensions, and writes edits back through the element controller.
 * Selection changes reload the grid with change tracking switched off, while user additions and
 * removals in the observable collection are recorded in two pending lists. Save replays those
 * lists as deletes and adds, then updates every remaining element. Closing the dimension editor
 * successfully reruns Initialize, which resets the collections and pending lists and reloads the
 * identifiers.
 */
using ProfileManager.GUI.Helper;
using ProfileManager.Models.EdgeSheet;
using ProfileManager.Service.Access.EdgeSheet;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;

namespace ProfileManager.GUI.EdgeSheet.UserControls
{
    /// <summary>
    /// Interaction logic for EditSeries.xaml
    /// </summary>
    public partial class EditSeries : UserControl, System.ComponentModel.INotifyPropertyChanged
    {

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string PropertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(PropertyName));
        }

        #region Collections
        /// <summary>
        /// New rows that have not been persisted yet; Save sends each one to AddEdgeSheetElement.
        /// </summary>
        private List<EdgeSheetElement> addedElements = new List<EdgeSheetElement>();
        /// <summary>
        /// Rows that were loaded and then removed by the user; Save deletes them before anything is
        /// added or updated.
        /// </summary>
        private List<EdgeSheetElement> deletedElements = new List<EdgeSheetElement>();

        private ObservableCollection<EdgeSheetIdentifier> edgeSheetIdentifiers = new ObservableCollection<EdgeSheetIdentifier>();
        private ObservableCollection<EdgeSheetElement> edgeSheetElements = new ObservableCollection<EdgeSheetElement>();
        #endregion

        #region Setter Getter
        public ObservableCollection<EdgeSheetIdentifier> EdgeSheetIdentifiers
        {
            get => edgeSheetIdentifiers;
            set
            {
                edgeSheetIdentifiers = value;
                OnPropertyChanged("EdgeSheetIdentifiers");
            }
        }

        public ObservableCollection<EdgeSheetElement> EdgeSheetElements
        {
            get => edgeSheetElements;
            set
            {
                edgeSheetElements = value;
                OnPropertyChanged("EdgeSheetElements");
            }
        }

        /// <summary>
        /// While false, EdgeSheetElements_CollectionChanged ignores every change, so programmatic
        /// reloads are not mistaken for user edits.
        /// </summary>
        private bool IsTriggerCollectionChangeEvent = true;

        private ProfileManager.GUI.Helper.BackgroundDataLoader<EdgeSheetIdentifier> identifierLoader;
        /// <summary>
        /// Set for the whole duration of Save, so a second click during the awaited calls returns
        /// immediately instead of sending the pending lists twice.
        /// </summary>
        private bool isSaving;

        private EdgeSheetIdentifier selectedIdentifier;
        public EdgeSheetIdentifier SelectedIdentifier
        {
            get => selectedIdentifier;
            set
            {
                selectedIdentifier = value;
                OnPropertyChanged("SelectedIdentifier");
            }
        }

        #endregion

        #region Constructor
        public EditSeries()
        {
            InitializeComponent();
            // The loader is constructed with the current EdgeSheetIdentifiers instance; Initialize
            // clears that instance rather than replacing it, so both keep referring to the same
            // collection.
            identifierLoader = new BackgroundDataLoader<EdgeSheetIdentifier>(EdgeSheetIdentifiers);
            // Runs Initialize on every Loaded event rather than once in the constructor, so each
            // load starts from empty collections and empty pending lists.
            Loaded += Init;
        }

        #endregion

        #region Methods
        private void Init(object sender, System.Windows.RoutedEventArgs e)
        {
            Initialize();
            
        }

        /// <summary>
        /// Resets all state and reloads identifiers; also called after the dimension editor closes
        /// successfully, which discards any unsaved additions or removals.
        /// </summary>
        private void Initialize()
        {
            IsTriggerCollectionChangeEvent = false;
            EdgeSheetIdentifiers.Clear();
            // A new collection is created and subscribed to below, so each collection gets exactly
            // one CollectionChanged handler.
            EdgeSheetElements = new ObservableCollection<EdgeSheetElement>();
            addedElements.Clear();
            deletedElements.Clear();

            identifierLoader.Load(
                 () => EdgeSheetIdentifierController.GetEdgeSheetIdentifier()
            );

            // Preselects the first series only when the selection list already has items at this
            // point; an empty list leaves SelectedIdentifier unchanged.
            if (SeriesSelection.Items.Count > 0)
            {
                SeriesSelection.SelectedIndex = 0;

                SelectedIdentifier = this.SeriesSelection.SelectedItem as EdgeSheetIdentifier;
            }

            IsTriggerCollectionChangeEvent = true;
            // Subscribed only after the flag is restored, so the reset above is never recorded as
            // a user change.
            EdgeSheetElements.CollectionChanged += EdgeSheetElements_CollectionChanged;




        }


        /// <summary>
        /// Reloads the grid for the selected series; does nothing when the selected item is not an
        /// EdgeSheetIdentifier, for example when the selection is cleared.
        /// </summary>
        private void HandleIdentifierSelection()
        {
            if (SeriesSelection.SelectedItem is EdgeSheetIdentifier identifier)
            {
                // Tracking is off while the old rows are cleared and the new rows are added, so
                // neither step touches the pending lists.
                IsTriggerCollectionChangeEvent = false;
                EdgeSheetElements.Clear();
                foreach (EdgeSheetElement element in EdgeSheetElementController.GetEdgeSheetElementsByIdentifierID(identifier).ToList())
                {
                    EdgeSheetElements.Add(element);
                }

                CreateDataGrid();

                IsTriggerCollectionChangeEvent = true;

                // The collection instance was not replaced, so this notification is raised
                // explicitly to make bindings re-read it.
                OnPropertyChanged("EdgeSheetElements");
                SelectedIdentifier = this.SeriesSelection.SelectedItem as EdgeSheetIdentifier; ;
            }
        }

        /// <summary>
        /// Rebuilds the grid columns: one Size column plus one column per dimension of the first
        /// element; does nothing when there are no rows, so the old columns stay.
        /// </summary>
        private void CreateDataGrid()
        {
            if (EdgeSheetElements.Count > 0)
            {
                EdgeSheetDataGrid.Columns.Clear();

                EdgeSheetDataGrid.Columns.Add(new System.Windows.Controls.DataGridTextColumn()
                {
                    Header = Properties.Resources.Facade_EditSeries_Size,
                    Binding = new System.Windows.Data.Binding("Size"),
                    Width = new System.Windows.Controls.DataGridLength(2, System.Windows.Controls.DataGridLengthUnitType.Star),
                    MinWidth = 80
                });

                int i = 0;
                // Columns bind by position, so every row must list its dimensions in the same
                // order as the first row; with two dimensions, the bindings are
                // EdgeSheetDimensions[0].Value and EdgeSheetDimensions[1].Value, giving three
                // columns in total.
                foreach (EdgeSheetDimension edgeSheetElementDimension in EdgeSheetElements.First().EdgeSheetDimensions)
                {
                    EdgeSheetDataGrid.Columns.Add(new System.Windows.Controls.DataGridTextColumn()
                    {
                        Header = edgeSheetElementDimension.Dimension.Name,
                        Binding = new System.Windows.Data.Binding($"EdgeSheetDimensions[{i}].Value"),
                        Width = new System.Windows.Controls.DataGridLength(2, System.Windows.Controls.DataGridLengthUnitType.Star),
                        MinWidth = 80
                    });
                    i++;
                }

                // Overrides the star widths set above, so each column is sized to its header text.
                foreach (DataGridColumn column in EdgeSheetDataGrid.Columns)
                {
                    column.Width = new System.Windows.Controls.DataGridLength(1, System.Windows.Controls.DataGridLengthUnitType.SizeToHeader);
                }

                if (EdgeSheetDataGrid.Columns.Count > 0)
                {
                    // The first column keeps its current rendered width as a minimum and then
                    // grows to fit its cell contents.
                    EdgeSheetDataGrid.Columns.First().MinWidth = EdgeSheetDataGrid.Columns.First().ActualWidth;
                    EdgeSheetDataGrid.Columns.First().Width = new System.Windows.Controls.DataGridLength(1, System.Windows.Controls.DataGridLengthUnitType.SizeToCells);
                }


            }
        }


        /// <summary>
        /// Tracks user edits. An added row goes to addedElements; a removed row is dropped from
        /// addedElements if it was never saved, otherwise it is queued for deletion. Adding N and
        /// then removing N leaves both lists empty, so Save sends nothing for N.
        /// </summary>
        private void EdgeSheetElements_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {

            if (IsTriggerCollectionChangeEvent)
            {
                switch (e.Action)
                {
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                        foreach (EdgeSheetElement element in e.NewItems)
                        {
                            if (element != null)
                                addedElements.Add(element);
                        }
                        break;
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                        foreach (EdgeSheetElement element in e.OldItems)
                        {
                            if (element != null && !addedElements.Remove(element))
                                deletedElements.Add(element);
                        }
                        break;

                    // Replace and Move change no pending list; edits to existing rows are picked
                    // up by the update pass in Save instead.
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                        break;

                    case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
                        break;

                    // A Reset made while tracking is on discards all pending additions and
                    // deletions.
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                        addedElements.Clear();
                        deletedElements.Clear();
                        break;


                }
            }

        #endregion


        }
        #region ButtonEvents
        /// <summary>
        /// Persists changes in a fixed order: deletes, then adds, then updates. The pending lists
        /// are cleared only when every call succeeds; after a failure they are kept, so the next
        /// Save sends them all again.
        /// </summary>
        private async void Save(object sender, System.Windows.RoutedEventArgs e)
        {
            if (isSaving)
                return;
            isSaving = true;
            try
            {
                // Iterates over copies, so the lists can change during the awaits without breaking
                // the loops.
                foreach (var deleted in deletedElements.ToList())
                {
                   await EdgeSheetElementController.DeleteEdgeSheetElement(deleted);
                }

                foreach (EdgeSheetElement added in addedElements.ToList())
                {
                    await EdgeSheetElementController.AddEdgeSheetElement(added);
                }

                // Updates every current row whose ID matches no added row. With rows A (ID 3) and
                // B (ID 4) plus new row N in addedElements, A and B are updated and N is skipped.
                // The match is by ID, so any existing row that shares an ID with an added row is
                // skipped too.
                foreach (EdgeSheetElement edited in EdgeSheetElements.ToList().Where(E => !addedElements.Any(AE => AE.ID == E.ID)))
                {
                    await EdgeSheetElementController.UpdateEdgeSheetElement(edited);
                }

                addedElements.Clear();
                deletedElements.Clear();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show($"Save failed: {ex.Message}", "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            finally
            {
                isSaving = false;
            }
        }

        /// <summary>
        /// Clones the first grid row as a template and does nothing when the grid is empty.
        /// Dimensions and their Dimension objects are copied field by field, so editing the new row
        /// does not change the template row.
        /// </summary>
        private void AddNewEdgeSheet(object sender, System.Windows.RoutedEventArgs e)
        {
            if (EdgeSheetDataGrid.Items.Count > 0)
                if (EdgeSheetDataGrid.Items[0] is EdgeSheetElement element)
                {
                    ObservableCollection<EdgeSheetDimension> dimensions = new ObservableCollection<EdgeSheetDimension>();

                    foreach (EdgeSheetDimension dimension in element.EdgeSheetDimensions)
                    {
                        dimensions.Add(new EdgeSheetDimension()
                        {
                            Value = dimension.Value,
                            Dimension = new Dimension()
                            {
                                Name = dimension.Dimension.Name,
                                ID = dimension.Dimension.ID,
                                Type = dimension.Dimension.Type,
                            },
                            DimensionID = dimension.DimensionID
                        });
                    }

                    EdgeSheetElement edgeSheetElement = new EdgeSheetElement()
                    {
                        IsFavorite = false,
                        IdentifierID = element.IdentifierID,
                        EdgeSheetDimensions = dimensions,
                        Size = element.EdgeSheetIdentifier.Series + " New Size"
                    };

                    if (SeriesSelection.SelectedItem is EdgeSheetIdentifier identifier)
                    {
                        edgeSheetElement.EdgeSheetIdentifier = identifier;
                    }

                    // Adding to the tracked collection raises CollectionChanged, which records the
                    // row in addedElements for the next Save.
                    EdgeSheetElements.Add(edgeSheetElement);

                }

        }


        /// <summary>
        /// Lets the user choose a part file for the selected series; the new path is stored on
        /// SelectedIdentifier only when the dialog returns true.
        /// </summary>
        private async void PartBrowser(object sender, System.Windows.RoutedEventArgs e)
        {
            if (SeriesSelection.SelectedItem != null)
            {
                Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();

                // Präfix für Datei-Dialog setzen (initiale Auswahl im Dialog)
                openFileDialog.Title = Properties.Resources.SelectImagePath;
                // Prefills the file name and start folder only when the stored path points to an
                // existing file; otherwise the file name is empty and the default folder is used.
                openFileDialog.FileName = System.IO.File.Exists(SelectedIdentifier.PartPath) ? System.IO.Path.GetFileName(SelectedIdentifier.PartPath) : "";
                if (System.IO.File.Exists(SelectedIdentifier.PartPath))
                {
                    openFileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(SelectedIdentifier.PartPath);
                }

                var result = openFileDialog.ShowDialog();
                if (result.HasValue && result.Value)
                {
                    SelectedIdentifier.PartPath = openFileDialog.FileName;
                }
            }
        }

        /// <summary>
        /// Same flow as PartBrowser, but writes ImagePath and limits the dialog to .svg files.
        /// </summary>
        private async void ImageBrowser(object sender, System.Windows.RoutedEventArgs e)
        {
            if (SeriesSelection.SelectedItem != null)
            {
                Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();

                // Präfix für Datei-Dialog setzen (initiale Auswahl im Dialog)
                openFileDialog.Title = Properties.Resources.SelectImagePath;
                openFileDialog.FileName = System.IO.File.Exists(SelectedIdentifier.ImagePath) ? System.IO.Path.GetFileName(SelectedIdentifier.ImagePath) : "";
                openFileDialog.Filter = "Image files (*.svg)|*.svg";
                if (System.IO.File.Exists(SelectedIdentifier.ImagePath))
                {
                    openFileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(SelectedIdentifier.ImagePath);
                }

                var result = openFileDialog.ShowDialog();
                if (result.HasValue && result.Value)
                {
                    SelectedIdentifier.ImagePath = openFileDialog.FileName;
                }
            }
        }
        #endregion

        private void SeriesSelection_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            HandleIdentifierSelection();
        }

        /// <summary>
        /// Opens the dimension editor without blocking, passing the first row; does nothing when no
        /// rows are loaded.
        /// </summary>
        private void EditDimensions(object sender, System.Windows.RoutedEventArgs e)
        {
            if (EdgeSheetElements.Count == 0)
                return;
            GUI.EdgeSheet.UserControls.PopUpWindow.EditDimensions editDimensions = new PopUpWindow.EditDimensions(EdgeSheetElements.First());
            editDimensions.Closed += Window_Closed;
            editDimensions.Show();
        }

        /// <summary>
        /// Reloads everything only when the editor reports CloseOkay, so a cancelled edit leaves
        /// the current grid and pending lists unchanged.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            var editDimensionsWindow = sender as ProfileManager.GUI.EdgeSheet.UserControls.PopUpWindow.EditDimensions;
            if (editDimensionsWindow?.CloseOkay == true)
                Initialize();
        }

        private void Close(object sender, System.Windows.RoutedEventArgs e)
        {
            ProfileManagerDialog.Window?.Close();
        }
    }
}
