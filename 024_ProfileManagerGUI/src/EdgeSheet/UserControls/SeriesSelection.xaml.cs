/*
 * User control that offers a two-level edge sheet pick: series identifiers in a data grid, then
 * that series' sizes in a size list. The state it shares with the rest of the dialog lives in the
 * EdgeSheetFilter reached through ProfileManagerDialog.dialog. Changes to that filter either
 * reload the series or switch to a name search that lists matching elements directly. Each list is
 * filled by its own BackgroundDataLoader, and choosing a size writes the element, fetched again by
 * ID, into Filter.SelectedElement. Nothing loads until the Loaded event, which runs Init and then
 * subscribes to the filter.
 */
using ProfileManager.GUI.Helper;
using ProfileManager.Models.EdgeSheet;
using ProfileManager.Service.Access.EdgeSheet;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ProfileManager.GUI.EdgeSheet.UserControls
{
    /// <summary>
    /// Interaction logic for SeriesSelection.xaml
    /// </summary>
    public partial class SeriesSelection : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Looked up on every access and null until the dialog and its selection page exist; the
        /// filter handlers and the size methods dereference it unchecked, so they rely on it being
        /// set.
        /// </summary>
        public EdgeSheetFilter Filter
        {
            get
            {
                if (ProfileManagerDialog.dialog != null && ProfileManagerDialog.dialog.EdgeSheetSelectionPage != null)
                    return ProfileManagerDialog.dialog.EdgeSheetSelectionPage.FilterConfig.EdgeSheetFilter;

                return null;
            }
        }
        /// <summary>
        /// The loaders receive these instances in the constructor, so reloads clear them rather
        /// than replace them; assigning a new collection through the public setter would detach it
        /// from its loader.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<EdgeSheetIdentifier> EdgeSheetIdentifiers { get; set; } = new System.Collections.ObjectModel.ObservableCollection<EdgeSheetIdentifier>();
        public System.Collections.ObjectModel.ObservableCollection<EdgeSheetElement> EdgeSheetElements { get; set; } = new System.Collections.ObjectModel.ObservableCollection<EdgeSheetElement>();


        /// <summary>
        /// Every reload follows the same order: AbortPendingOperations, clear the target
        /// collection, then start the next Load.
        /// </summary>
        private BackgroundDataLoader<EdgeSheetIdentifier> identifierLoader;
        private BackgroundDataLoader<EdgeSheetElement> elementLoader;

        public SeriesSelection()
        {
            InitializeComponent();

            identifierLoader = new BackgroundDataLoader<EdgeSheetIdentifier>(EdgeSheetIdentifiers);
            elementLoader = new BackgroundDataLoader<EdgeSheetElement>(EdgeSheetElements);

            // Loading waits for Loaded because LoadEdgeSheetSeriesSelection does nothing while
            // IsLoaded is false.
            this.Loaded += SeriesSelection_Loaded;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string PropertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(PropertyName));

        private void SeriesSelection_Loaded(object sender, RoutedEventArgs e)
        {
            Init();

            if (this.Filter != null)
                this.Filter.PropertyChanged += Filter_PropertyChanged;
        }

        private void Init()
        {
            LoadEdgeSheetSeriesSelection();

            // Choosing index 0 raises SelectionChanged, which loads that series' sizes. With no
            // series, the sizes and the selected element are cleared so no stale pick remains.
            if (SeriesSelectionDataGrid.Items.Count > 0)
                SeriesSelectionDataGrid.SelectedIndex = 0;
            else
            {
                EdgeSheetElements.Clear();

                if (this.Filter != null)
                    this.Filter.SelectedElement = null;
            }

            if (SizeSelection.Items.Count > 0)
                SizeSelection.SelectedIndex = 0;
        }

        private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // IsFavorite and IsSearchByName re-run whichever mode is active, and SearchValue
            // always calls SearchByName, which does nothing outside search mode. SelectedElement,
            // which this control sets itself, falls into default, so it causes no reload.
            switch (e.PropertyName)
            {
                case "IsFavorite":
                    if (this.Filter.IsSearchByName)
                        SearchByName();
                    else
                        Init();
                    break;

                case "IsSearchByName":
                    if (this.Filter.IsSearchByName)
                        SearchByName();
                    else
                        Init();
                    break;

                case "SearchValue":
                    SearchByName();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Search mode empties the series list and picks one of four element queries. For example,
        /// IsFavorite false with an empty SearchValue uses GetAllEdgeSheetElements, and IsFavorite
        /// true with "40" uses GetFavoriteEdgeSheetElementsByName("40").
        /// </summary>
        private void SearchByName()
        {
            if (this.Filter.IsSearchByName)
            {
                elementLoader.AbortPendingOperations();
                EdgeSheetElements.Clear();
                EdgeSheetIdentifiers.Clear();

                if (!this.Filter.IsFavorite)
                {
                    if (string.IsNullOrEmpty(this.Filter.SearchValue))
                        elementLoader.Load(EdgeSheetElementController.GetAllEdgeSheetElements);
                    else
                        elementLoader.Load(EdgeSheetElementController.GetEdgeSheetElementsByName, this.Filter.SearchValue);
                }
                else
                {
                    if (string.IsNullOrEmpty(this.Filter.SearchValue))
                        elementLoader.Load(EdgeSheetElementController.GetAllFavoriteEdgeSheetElements);
                    else
                        elementLoader.Load(EdgeSheetElementController.GetFavoriteEdgeSheetElementsByName, this.Filter.SearchValue);
                }
            }
        }

        private void LoadEdgeSheetSeriesSelection()
        {
            if (this.IsLoaded && this.Filter != null)
            {
                identifierLoader.AbortPendingOperations();
                EdgeSheetIdentifiers.Clear();

                if (this.Filter.IsFavorite)
                    identifierLoader.Load(EdgeSheetIdentifierController.GetFavoriteEdgeSheetIdentifier);
                else
                    identifierLoader.Load(EdgeSheetIdentifierController.GetEdgeSheetIdentifier);
            }
        }

        private void LoadEdgeSheetSizeSelection()
        {
            // A null or non-identifier selection leaves the size list untouched, and identifier.ID
            // must have a value.
            if (SeriesSelectionDataGrid.SelectedItem is EdgeSheetIdentifier identifier)
            {
                elementLoader.AbortPendingOperations();
                EdgeSheetElements.Clear();

                if (this.Filter.IsFavorite)
                    elementLoader.Load(EdgeSheetElementController.GetFavoriteEdgeSheetElementsByIdentifierID, identifier.ID.Value);
                else
                    elementLoader.Load(EdgeSheetElementController.GetEdgeSheetElementsByIdentifierID, identifier.ID.Value);

                if (SizeSelection.Items.Count > 0)
                    SizeSelection.SelectedIndex = 0;
            }
        }

        private void SeriesSelectionDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e) => LoadEdgeSheetSizeSelection();

        private void SizeSelection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The outer null check is redundant with the type test; the filter gets the result of
            // GetEdgeSheetElementById, not the list item.
            if (SizeSelection.SelectedItem != null)
                if (SizeSelection.SelectedItem is EdgeSheetElement element)
                    this.Filter.SelectedElement = EdgeSheetElementController.GetEdgeSheetElementById(element.ID.Value).Result;
        }

        /// <summary>
        /// Selects the series whose ID equals the element's IdentifierID, then the size whose Size
        /// string matches.
        /// </summary>
        public void SetSelectedEdgeSheetElement(EdgeSheetElement edgeSheetElement)
        {
            var indx = 0;
            var foundTab = false;
            foreach (object o in SeriesSelectionDataGrid.Items)
            {
                if (o is EdgeSheetIdentifier c)
                {
                    if (c.ID == edgeSheetElement.IdentifierID)
                    {
                        foundTab = true;
                        break;
                    }
                }
                // The index counts every item, matching or not, so it lines up with grid
                // positions: a match in the third row gives index 2.
                indx++;
            }
            // Without a match nothing changes. If the series is found but the size is not, only
            // the series row gets selected.
            if (foundTab == true)
            {
                SeriesSelectionDataGrid.SelectedIndex = indx;
                //Now find the right table item
                var indx2 = 0;
                var foundTab2 = false;
                foreach (object o in SizeSelection.Items)
                {
                    if (o is EdgeSheetElement c)
                    {
                        if (c.Size == edgeSheetElement.Size)
                        {
                            foundTab2 = true;
                            break;
                        }
                    }
                    indx2++;
                }
                if (foundTab2 == true)
                    SizeSelection.SelectedIndex = indx2;
            }
        }
    }
}
