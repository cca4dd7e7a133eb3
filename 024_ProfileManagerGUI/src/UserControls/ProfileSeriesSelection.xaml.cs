/*
 * Drives a two-level beam picker. The upper grid, DataGridSeriesNorm, lists beam identifiers that
 * are loaded according to the dialog's first-level identifier filter. The lower grid,
 * SizeSelection, lists the beams of the chosen identifier, narrowed by the second-level beam
 * filter. Both lists are filled by background loaders over the Identifiers and Beams collections,
 * and each reload first aborts that loader's pending work and clears its collection. Filter state
 * is read from ProfileManagerDialog.dialog at call time. A selected beam is fetched again by ID
 * and pushed into the profile settings panel and the dimension tooltip.
 */
using ProfileManager.GUI.Helper;
using ProfileManager.GUI.Profile;
using ProfileManager.Helper;
using ProfileManager.Models.Profile;
using ProfileManager.Service.Access.User;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ProfileManager.GUI.UserControls
{
    /// <summary>
    /// Interaktionslogik für ProfileSeriesSelection.xaml
    /// </summary>
    public partial class ProfileSeriesSelection : UserControl
    {
        /// <summary>
        /// Static, so every instance shares it. While it is true, Update, UpdateBeamList and
        /// SizeSelection_SelectionChanged return at once, so filter or selection changes made
        /// meanwhile start no reloads.
        /// </summary>
        public static bool SuppressEvent;
        /// <summary>
        /// Set only by the Loaded handler. Until then Init, Update, UpdateBeamList and the size
        /// selection handler are no-ops, so calls that arrive before Loaded do nothing.
        /// </summary>
        private bool UserControllIsLoaded;
        /// <summary>
        /// Created over Identifiers in the constructor. Its Load takes a query method plus that
        /// query's arguments, and AbortPendingOperations is called before each new Load and before
        /// the collection is cleared.
        /// </summary>
        private BackgroundDataLoader<BeamIdentifier> backgroundIdentifierLoader;
        private BackgroundDataLoader<Beam> backgroundBeamLoader;
        /// <summary>
        /// Backing field of SelectedBeam. SizeSelection_SelectionChanged never writes it, because
        /// its local of the same name shadows it.
        /// </summary>
        private Beam selectedBeam;

        /// <summary>
        /// Setting a beam fetches the full record by ID through BeamController, waiting on the
        /// task's Result, and hands it to ProfileSettings.SetBeam and to the dimension tooltip;
        /// setting null clears both. Each link of the dialog chain is null-checked, and unlike the
        /// handlers below this setter ignores SuppressEvent and the loaded flag.
        /// </summary>
        public Beam SelectedBeam
        {
            get
            {
                return selectedBeam;
            }
            set
            {
                selectedBeam = value;
                if (selectedBeam != null)
                {
                    Beam beam = BeamController.GetBeamByID(selectedBeam.ID).Result;
                    if (ProfileManagerDialog.dialog != null)
                    {
                        if (ProfileManagerDialog.dialog.ProfilePage != null)
                        {
                            if (ProfileManagerDialog.dialog.ProfilePage.ProfileSelection != null)
                            {
                                if (ProfileManagerDialog.dialog.ProfilePage.ProfileSelection.ProfileSettings != null)
                                {
                                    ProfileManagerDialog.dialog.ProfilePage.ProfileSelection.ProfileSettings.SetBeam(beam);
                                }
                            }
                            if (ProfileManagerDialog.dialog.ProfilePage.DimensionTip != null)
                            {
                                ProfileManagerDialog.dialog.ProfilePage.DimensionTip.Inspectable = beam;
                            }
                        }
                    }
                }
                else
                {
                    if (ProfileManagerDialog.dialog != null)
                    {
                        if (ProfileManagerDialog.dialog.ProfilePage != null)
                        {
                            if (ProfileManagerDialog.dialog.ProfilePage.ProfileSelection != null)
                            {
                                if (ProfileManagerDialog.dialog.ProfilePage.ProfileSelection.ProfileSettings != null)
                                {
                                    ProfileManagerDialog.dialog.ProfilePage.ProfileSelection.ProfileSettings.SetBeam(null);
                                }
                            }
                            if (ProfileManagerDialog.dialog.ProfilePage.DimensionTip != null)
                            {
                                ProfileManagerDialog.dialog.ProfilePage.DimensionTip.Inspectable = selectedBeam;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Filled by backgroundIdentifierLoader and cleared before every identifier reload.
        /// </summary>
        public ObservableCollection<BeamIdentifier> Identifiers { get; set; } = new ObservableCollection<BeamIdentifier>();

        /// <summary>
        /// Filled by backgroundBeamLoader and cleared whenever UpdateBeamList gets past its guard.
        /// </summary>
        public ObservableCollection<Beam> Beams { get; set; } = new ObservableCollection<Beam>();

        public ProfileSeriesSelection()
        {
            Log.Write("Create ProfileSeriesSelection.");
            Log.Write("Initialize Components for ProfileSeriesSelection.");
            backgroundIdentifierLoader = new BackgroundDataLoader<BeamIdentifier>(Identifiers);
            backgroundBeamLoader = new BackgroundDataLoader<Beam>(Beams);
            InitializeComponent();
            // Init runs from Loaded, not from the constructor, and the guard flag stays false
            // until then.
            this.Loaded += ProfileSeriesSelection_Loaded;
        }

        private void ProfileSeriesSelection_Loaded(object sender, RoutedEventArgs e)
        {
            Log.Write("Custom init for ProfileSeriesSelection.");
            // Must come before Init, which returns immediately while the flag is false.
            UserControllIsLoaded = true;
            Init();
            if (ProfileManagerDialog.dialog != null)
            {
                // Any property change on the second-level filter, such as the search mode flags or
                // the size bounds, rebuilds the size list through UpdateBeamList.
                ProfileManagerDialog.dialog.ProfilePage.ProfileSelection.FilterSelection.BeamFilter.PropertyChanged += BeamFilter_PropertyChanged;
            }
        }

        /// <summary>
        /// Loads the unrestricted identifier list: one identifier per series when favorites are
        /// off, otherwise the favorite identifiers. Update falls back to this method when neither
        /// norm nor type is set.
        /// </summary>
        private void Init()
        {
            if (UserControllIsLoaded)
            {
                backgroundIdentifierLoader.AbortPendingOperations();
                Identifiers.Clear();
                if (ProfileManagerDialog.dialog != null)
                {
                    if (ProfileManagerDialog.dialog.ProfilePage.ProfileSelection.FilterSelection.BeamIdentifierFilter.IsFavorite == false)
                    {
                        Log.Write("Load Beam Identifiers : Not Favorite.");
                        backgroundIdentifierLoader.Load(BeamIdentifierController.GetBeamIdentifierDistinctBySeries);
                    }
                    else
                    {
                        Log.Write("Load Beam Identifiers : Favorite.");
                        backgroundIdentifierLoader.Load(BeamIdentifierController.GetFavoriteBeamIdentifiers);
                    }
                    // Selects the first identifier when the grid already holds rows, so a series
                    // is current right after loading.
                    if (DataGridSeriesNorm.Items.Count > 0)
                    {
                        DataGridSeriesNorm.SelectedIndex = 0;
                    }
                }
            }
        }

        private void BeamFilter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateBeamList();
        }

        /// <summary>
        /// Reloads identifiers from the first-level filter. The string "-" in Norm or Type means
        /// that field is not restricted, which gives four cases, each with a plain and a favorites
        /// variant. For example, Norm "X" with Type "-" calls GetBeamIdentifiersByNorm("X"), and
        /// "-" in both falls back to Init.
        /// </summary>
        public void Update()
        {
            if (UserControllIsLoaded && !SuppressEvent)
            {
                backgroundIdentifierLoader.AbortPendingOperations();
                Identifiers.Clear();
                BeamFilter filter = ProfileManagerDialog.dialog.ProfilePage.ProfileSelection.FilterSelection.BeamIdentifierFilter;
                if (filter.IsFavorite == false)
                {
                    if (filter.Norm != "-" && filter.Type != "-")
                    {
                        backgroundIdentifierLoader.Load(BeamIdentifierController.GetBeamIdentifiersByNormAndType, filter.Norm, filter.Type);
                    }
                    else if (filter.Norm != "-" && filter.Type == "-")
                    {
                        backgroundIdentifierLoader.Load(BeamIdentifierController.GetBeamIdentifiersByNorm, filter.Norm);
                    }
                    else if (filter.Norm == "-" && filter.Type != "-")
                    {
                        backgroundIdentifierLoader.Load(BeamIdentifierController.GetBeamIdentifiersByType, filter.Type);
                    }
                    else
                    {
                        // Init aborts and clears once more, then loads the full list for the
                        // current favorite setting.
                        Init();
                    }
                }
                else
                {
                    // The same four cases as above, sent to the favorites queries.
                    if (filter.Norm != "-" && filter.Type != "-")
                    {
                        backgroundIdentifierLoader.Load(BeamIdentifierController.GetFavoriteBeamIdentifiersByNormAndType, filter.Norm, filter.Type);
                    }
                    else if (filter.Norm != "-" && filter.Type == "-")
                    {
                        backgroundIdentifierLoader.Load(BeamIdentifierController.GetFavoriteBeamIdentifiersByNorm, filter.Norm);
                    }
                    else if (filter.Norm == "-" && filter.Type != "-")
                    {
                        backgroundIdentifierLoader.Load(BeamIdentifierController.GetFavoriteBeamIdentifiersByType, filter.Type);
                    }
                    else
                    {
                        Init();
                    }
                }
                // Resets the identifier selection to the first row after every reload path.
                DataGridSeriesNorm.SelectedIndex = 0;
            }
        }

        //Diese Methode wird aufgerufen wenn die beamIdentifier Liste geändert wurde, nätmlich anhand des Filters,
        //wenn nun eine neue Serie gesetzt wird, muss die Sub-Liste im UI aktualisiert werden.
        private void DataGridSeriesNorm_Selected(object sender, RoutedEventArgs e)
        {
            UpdateBeamList();
        }

        /// <summary>
        /// Rebuilds the size list for the identifier selected in DataGridSeriesNorm. It picks one
        /// of four loaders from the two search flags of the second-level filter: neither set, size
        /// only, name only, or both (the final else). The favorites switch is always taken from the
        /// first-level identifier filter. If no identifier is selected, Beams stays empty.
        /// </summary>
        private void UpdateBeamList()
        {
            if (UserControllIsLoaded && !SuppressEvent)
            {
                backgroundBeamLoader.AbortPendingOperations();
                Beams.Clear();
                BeamIdentifier BI = DataGridSeriesNorm.SelectedItem as BeamIdentifier;
                if (BI != null)
                {
                    BeamFilter BeamIdentifierFilter = ProfileManagerDialog.dialog.ProfilePage.ProfileSelection.FilterSelection.BeamIdentifierFilter;
                    FilterLevel2 filter = ProfileManagerDialog.dialog.ProfilePage.ProfileSelection.FilterSelection.BeamFilter;
                    // For example, IsSearchByWidthAndHeight true with IsSearchByName false goes to
                    // SelectionWithHeightWidthFilter.
                    if (filter.IsSearchByWidthAndHeight == false && filter.IsSearchByName == false)
                    {
                        SelectionWithoutFilter(BI, BeamIdentifierFilter);
                    }
                    else if (filter.IsSearchByWidthAndHeight == true && filter.IsSearchByName == false)
                    {
                        SelectionWithHeightWidthFilter(BI, BeamIdentifierFilter, filter);
                    }
                    else if (filter.IsSearchByWidthAndHeight == false && filter.IsSearchByName == true)
                    {
                        SelectionWithName(BI, BeamIdentifierFilter, filter);
                    }
                    else
                    {
                        SelectionWithHeigthWidthAndName(BI, BeamIdentifierFilter, filter);
                    }
                }
            }
        }

        /// <summary>
        /// Name search: passes filter.SearchString to the plain name query or to the favorites name
        /// query.
        /// </summary>
        private void SelectionWithName(BeamIdentifier BI, BeamFilter BeamIdentifierFilter, FilterLevel2 filter)
        {
            if (BeamIdentifierFilter.IsFavorite == false)
            {
                backgroundBeamLoader.Load(BeamController.GetBeamsByName, filter.SearchString);
                // Selects the first size when SizeSelection already has rows. When the index
                // changes, this raises SizeSelection_SelectionChanged and pushes that beam to the
                // settings panel.
                if (SizeSelection.Items.Count > 0)
                {
                    SizeSelection.SelectedIndex = 0;
                }
            }
            else
            {
                backgroundBeamLoader.Load(BeamController.GetFavoriteBeamsByName, filter.SearchString);
                if (SizeSelection.Items.Count > 0)
                {
                    SizeSelection.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Both searches at once: the search string, then the height bounds (min, max), then the
        /// width bounds (min, max), in that argument order.
        /// </summary>
        private void SelectionWithHeigthWidthAndName(BeamIdentifier BI, BeamFilter BeamIdentifierFilter, FilterLevel2 filter)
        {
            if (BeamIdentifierFilter.IsFavorite == false)
            {
                backgroundBeamLoader.Load(BeamController.GetBeamsByNameAndBetweenWidthAndHeight, filter.SearchString, filter.MinHeight, filter.MaxHeight, filter.MinWidth, filter.MaxWidth);
                if (SizeSelection.Items.Count > 0)
                {
                    SizeSelection.SelectedIndex = 0;
                }
            }
            else
            {
                backgroundBeamLoader.Load(BeamController.GetFavoriteBeamsByNameAndBetweenWidthAndHeight, filter.SearchString, filter.MinHeight, filter.MaxHeight, filter.MinWidth, filter.MaxWidth);
                if (SizeSelection.Items.Count > 0)
                {
                    SizeSelection.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Size search within the selected identifier. The bounds go in as min height, max height,
        /// min width, max width, with the identifier last.
        /// </summary>
        private void SelectionWithHeightWidthFilter(BeamIdentifier BI, BeamFilter BeamIdentifierFilter, FilterLevel2 filter)
        {
            if (BeamIdentifierFilter.IsFavorite == false)
            {
                backgroundBeamLoader.Load(BeamController.GetBeamsWithHeightAndWidthBetweenByIdentifier, filter.MinHeight, filter.MaxHeight, filter.MinWidth, filter.MaxWidth, BI);
                if (SizeSelection.Items.Count > 0)
                {
                    SizeSelection.SelectedIndex = 0;
                }
            }
            else
            {
                backgroundBeamLoader.Load(BeamController.GetFavoriteBeamsWithHeightAndWidthBetweenByIdentifier, filter.MinHeight, filter.MaxHeight, filter.MinWidth, filter.MaxWidth, BI);
                if (SizeSelection.Items.Count > 0)
                {
                    SizeSelection.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// No second-level search: loads the beams, or the favorite beams, of the selected
        /// identifier.
        /// </summary>
        private void SelectionWithoutFilter(BeamIdentifier BI, BeamFilter BeamIdentifierFilter)
        {
            if (BeamIdentifierFilter.IsFavorite == false)
            {
                backgroundBeamLoader.Load(BeamController.GetBeamsByBeamIdendtifier, BI);
                if (SizeSelection.Items.Count > 0)
                {
                    SizeSelection.SelectedIndex = 0;
                }
            }
            else
            {
                backgroundBeamLoader.Load(BeamController.GetFavoriteBeamsByBeamIdendtifier, BI);
                if (SizeSelection.Items.Count > 0)
                {
                    SizeSelection.SelectedIndex = 0;
                }
            }
        }
       
        /// <summary>
        /// Same hand-off as the SelectedBeam setter, but guarded by the loaded and suppress flags.
        /// The selected row is fetched again by ID and passed to ProfileSettings.SetBeam and the
        /// dimension tooltip, and an empty selection clears both.
        /// </summary>
        private void SizeSelection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (UserControllIsLoaded && !SuppressEvent)
            {
                // This local shadows the field, so the SelectedBeam property keeps its previous
                // value.
                Beam selectedBeam = SizeSelection.SelectedItem as Beam;
                if (selectedBeam != null)
                {
                    Beam beam = BeamController.GetBeamByID(selectedBeam.ID).Result;
                    if (ProfileManagerDialog.dialog != null)
                    {
                        if (ProfileManagerDialog.dialog.ProfilePage.ProfileSelection != null)
                        {
                            if (ProfileManagerDialog.dialog.ProfilePage.ProfileSelection.ProfileSettings != null)
                            {
                                ProfileManagerDialog.dialog.ProfilePage.ProfileSelection.ProfileSettings.SetBeam(beam);
                            }
                        }
                        if (ProfileManagerDialog.dialog.ProfilePage.DimensionTip != null)
                        {
                            ProfileManagerDialog.dialog.ProfilePage.DimensionTip.Inspectable = beam;
                        }
                    }
                }
                else
                {
                    if (ProfileManagerDialog.dialog != null)
                    {
                        if (ProfileManagerDialog.dialog.ProfilePage.ProfileSelection != null)
                        {
                            if (ProfileManagerDialog.dialog.ProfilePage.ProfileSelection.ProfileSettings != null)
                            {
                                ProfileManagerDialog.dialog.ProfilePage.ProfileSelection.ProfileSettings.SetBeam(null);
                            }
                        }
                        if (ProfileManagerDialog.dialog.ProfilePage.DimensionTip != null)
                        {
                            ProfileManagerDialog.dialog.ProfilePage.DimensionTip.Inspectable = null;
                        }
                    }
                }
            }
        }

        private void SizeSelection_LoadingRow(object sender, DataGridRowEventArgs e)
        {
        }
    }
}
