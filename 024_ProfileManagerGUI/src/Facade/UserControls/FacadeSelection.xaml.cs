/*
 * Drives a two-level facade picker: a series list filled from the current FacadeFilter settings,
 * and a size list filled from whichever series is selected. Background loaders fill both lists,
 * which are observable collections. Each refill first aborts that loader's pending work and clears
 * its list before issuing a new load. Filter changes and the Loaded event rebuild the series list.
 * Picking a series reloads the sizes, and picking a size fetches the full facade and publishes it
 * to the filter and the dialog.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using PFAC = ProfileManager.Service.Access.Facade;
using ProfileManager.Models.Facade;
using ProfileManager.GUI.Helper;
using ProfileManager.Helper;

namespace ProfileManager.GUI.Facade.UserControls
{
    /// <summary>
    /// Interaktionslogik für FacadeSelection.xaml
    /// </summary>
    public partial class FacadeSelection : UserControl
    {
        /// <summary>
        /// Bound item source for the size list; only backgroundSizeLoader fills it, and it is
        /// cleared on each series change.
        /// </summary>
        public ObservableCollection<FacadeElement> SizeDisplayElements { get; set; } = new ObservableCollection<FacadeElement>();
        public ObservableCollection<FacadeIdentifier> SeriesDisplayElements { get; set; } = new ObservableCollection<FacadeIdentifier>();

        /// <summary>
        /// Each loader is tied to one collection in the constructor, so every Load call on it fills
        /// that collection.
        /// </summary>
        BackgroundDataLoader<FacadeElement> backgroundSizeLoader;
        BackgroundDataLoader<FacadeIdentifier> backgroundSeriesLoader;

        public FacadeSelection()
        {
            Log.Write("Create FacadeSelection");
            InitializeComponent();
            this.backgroundSizeLoader = new BackgroundDataLoader<FacadeElement>(this.SizeDisplayElements);
            this.backgroundSeriesLoader = new BackgroundDataLoader<FacadeIdentifier>(this.SeriesDisplayElements);
            this.Loaded += FacadeSelection_Loaded;
            // Subscribed in the constructor, but Update does nothing until Loaded has set the
            // flag, so filter events raised earlier are ignored.
            FacadeFilter.FilterChanged += Update;
        }

        /// <summary>
        /// Set once on Loaded. The handlers check it so that selection and filter events fired
        /// before then start no loads or lookups.
        /// </summary>
        private bool UserControllIsLoaded = false;
        private void FacadeSelection_Loaded(object sender, RoutedEventArgs e)
        {
            Log.Write("FacadeSelection Loaded");
            this.UserControllIsLoaded = true;
            this.Init();
        }

        private void Init() {
            this.Update();
        }

        private async void SeriesChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Pending size loads for the previous series are aborted and the list emptied
                // before anything else, so sizes of two series never mix. This runs even before
                // Loaded.
                this.backgroundSizeLoader.AbortPendingOperations();
                this.SizeDisplayElements.Clear();

                if (this.UserControllIsLoaded)
                {
                    FacadeIdentifier FIden_selected = this.SeriesSelection.SelectedItem as FacadeIdentifier;
                    if (FIden_selected != null)
                    {
                        // Favorite mode only chooses which controller method the loader calls; the
                        // selected identifier is passed to it as the argument in both cases.
                        if (!FacadeFilter.IsFavorite)
                            this.backgroundSizeLoader.Load(PFAC.User.FacadeController.GetFacadesByIdentifier, FIden_selected);
                        else
                            this.backgroundSizeLoader.Load(PFAC.User.FacadeController.GetFavoriteFacadeByIdentifier, FIden_selected);
                    }
                }
                this.SizeSelection.SelectedIndex = 0;
            }
            catch (Exception)
            {
            }
        }
        private void SizeSelected(object sender, SelectionChangedEventArgs e)
        {
            if (this.UserControllIsLoaded)
            {
                FacadeElement FE_selected = this.SizeSelection.SelectedItem as FacadeElement;
                if (FE_selected != null)
                {
                    // The list item is used only for its ID. The full element comes from
                    // GetFacadeByID, and .Result waits for it on the calling thread.
                    var selected_element = PFAC.User.FacadeController.GetFacadeByID(FE_selected.ID.Value).Result;
                    if (selected_element != null)
                    {
                        // The same element goes to the filter, the dialog's selected facade and
                        // the dimension tip, keeping all three in step. A null result leaves all
                        // of them unchanged.
                        FacadeFilter.SelectedFacadeElement = selected_element;
                        ProfileManagerDialog.dialog.SelectedFacade = selected_element;
                        ProfileManagerDialog.dialog.FacadePage.DimensionTip.Inspectable = selected_element; 
                    }
                }
            }
        }
        private void Update() { 
            if(this.UserControllIsLoaded)
            {
                // Rebuilds the series list from the current filter; it runs on Loaded and on every
                // FilterChanged event once loaded.
                this.SeriesDisplayElements.Clear();
                this.backgroundSeriesLoader.AbortPendingOperations();
                this.HandleFacadeSelection();
                this.SeriesSelection.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// A value of "-" in Standard or Category means that filter is off, which gives four
        /// combinations per mode. For example, Standard "-" with Category set calls the ByCategory
        /// variant with only the category. With favorites on, the Favorite counterparts are called
        /// instead.
        /// </summary>
        private void HandleFacadeSelection()
        {
            if (FacadeFilter.IsFavorite)
            {
                if (FacadeFilter.Standard == "-" && FacadeFilter.Category == "-")
                    this.backgroundSeriesLoader.Load(PFAC.User.FacadeIdentifierController.GetFavoriteFacadeIdentifier);
                else if (FacadeFilter.Standard == "-" && FacadeFilter.Category != "-")
                    this.backgroundSeriesLoader.Load(PFAC.User.FacadeIdentifierController.GetFavoriteIdentifierByCategory, FacadeFilter.Category);
                else if (FacadeFilter.Standard != "-" && FacadeFilter.Category == "-")
                    this.backgroundSeriesLoader.Load(PFAC.User.FacadeIdentifierController.GetFavoriteFacadeIdentifierByStandard, FacadeFilter.Standard);
                else if (FacadeFilter.Standard != "-" && FacadeFilter.Category != "-")
                    this.backgroundSeriesLoader.Load(PFAC.User.FacadeIdentifierController.GetFavoriteIdentifierByCategoryAndStandard, FacadeFilter.Category, FacadeFilter.Standard);
            }
            else
            {
                if (FacadeFilter.Standard == "-" && FacadeFilter.Category == "-")
                    this.backgroundSeriesLoader.Load(PFAC.User.FacadeIdentifierController.GetFacadeIdentifier);
                else if (FacadeFilter.Standard == "-" && FacadeFilter.Category != "-")
                    this.backgroundSeriesLoader.Load(PFAC.User.FacadeIdentifierController.GetIdentifierByCategory, FacadeFilter.Category);
                else if (FacadeFilter.Standard != "-" && FacadeFilter.Category == "-")
                    this.backgroundSeriesLoader.Load(PFAC.User.FacadeIdentifierController.GetFacadeIdentifierByStandard, FacadeFilter.Standard);
                else if (FacadeFilter.Standard != "-" && FacadeFilter.Category != "-")
                    this.backgroundSeriesLoader.Load(PFAC.User.FacadeIdentifierController.GetIdentifierByCategoryAndStandard, FacadeFilter.Category, FacadeFilter.Standard);
            }
        }

        /// <summary>
        /// Selects the series whose ID equals facadeElement.IdentifierID, then the size with an
        /// equal Size. If no series matches, neither selection changes; if no size matches, only
        /// the series changes.
        /// </summary>
        public void SetSelectedFacadeElement(FacadeElement facadeElement)
        {
            int i = 0;
            bool identifierSelected = false;
            foreach (var item in this.SeriesSelection.Items) {
                FacadeIdentifier fi = item as FacadeIdentifier;
                if(fi != null)
                {
                    if(fi.ID == facadeElement.IdentifierID)
                    {
                        identifierSelected = true;
                        break;
                    }
                }
                // i counts every item, including ones that are not FacadeIdentifier, so it stays a
                // valid index into Items. For example, items with IDs 3 and 7 and an IdentifierID
                // of 7 stop the loop with i = 1.
                i++;
            }
            if (identifierSelected)
            {
                this.SeriesSelection.SelectedIndex = i;

                int j = 0;
                bool sizeSelected = false;
                // The size search runs over SizeSelection.Items as they stand right after the
                // series index is set, and it matches by Size only.
                foreach (var item in this.SizeSelection.Items)
                {
                    FacadeElement fe = item as FacadeElement;
                    if (fe != null)
                    {
                        if (fe.Size == facadeElement.Size)
                        {
                            sizeSelected = true;
                            break;
                        }
                    }
                    j++;
                }
                if (sizeSelected)
                {
                    this.SizeSelection.SelectedIndex = j;
                }
            }

            
        }
    }
}
