using ProfileManager.GUI.Helper;
using ProfileManager.GUI.Properties;
using ProfileManager.Models.Facade;
using ProfileManager.Service.Access;
using ProfileManager.Service.Access.Facade.User;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ProfileManager.GUI.Facade.UserControls
{
    /// <summary>
    /// Interaction logic for Filter.xaml
    /// </summary>
    public partial class Filter : UserControl
    {
        /// <summary>
        /// Defines which type of the facades in the filters should be displayed
        /// </summary>
        public FacadeSheetType SheetType
        {
            get { return sheetType; }
            // Setting the type also pushes it into the shared FacadeFilter, so every control
            // reading that filter sees the same sheet type.
            set { sheetType = value; FacadeFilter.SheetType = sheetType; }
        }

        private FacadeSheetType sheetType;

        // Flag to prevent the load of the selected item while initializing the comboboxes
        private bool isLoaded;

        public Filter()
        {
            InitializeComponent();
            Loaded += Filter_Loaded;
        }

        #region Init Methods

        /// <summary>
        /// Initializes actions after the control is loaded
        /// </summary>
        private void Filter_Loaded(object sender, RoutedEventArgs e)
        {
            Init();
            isLoaded = true;
        }

        /// <summary>
        /// Initializes the displayed values for the comboboxes
        /// </summary>
        private void Init()
        {
            StandardSelection.Items.Clear();
            TypeSelection.Items.Clear();

            // "-" to display all
            StandardSelection.Items.Add(new ComboBoxItem() { Content = "-" });
            // The service calls are async; Wait blocks the UI thread until the standards arrive,
            // so the combobox is filled before any selection is made.
            var standards = StandardController.GetStandrads();
            standards.Wait();

            foreach (string standard in standards.Result)
            {
                StandardSelection.Items.Add(new ComboBoxItem() { Content = standard });
            }

            var categories = CategoryContorller.GetCategories();
            categories.Wait();
            // "-" goes first so it lands at index 0 and means "all"; Distinct drops a duplicate
            // "-" or category coming back from the service.
            var categoriesList = new List<string>() { "-" };
            categoriesList.AddRange(categories.Result);

            foreach (string category in categoriesList.Distinct())
            {
                TypeSelection.Items.Add(new ComboBoxItem() { Content = category });
            }

            // Selection handlers return early while this is false, so restoring the index to the
            // entry matching FacadeFilter (or "-") does not write into FacadeFilter during initialization.
            isLoaded = false;
            if (StandardSelection.Items.Count > 0)
            {
                int standardIndex = StandardSelection.Items.Cast<ComboBoxItem>().ToList().FindIndex(i => Equals(i.Content, FacadeFilter.Standard));
                StandardSelection.SelectedIndex = standardIndex >= 0 ? standardIndex : 0;
            }
            if (TypeSelection.Items.Count > 0)
            {
                int categoryIndex = TypeSelection.Items.Cast<ComboBoxItem>().ToList().FindIndex(i => Equals(i.Content, FacadeFilter.Category));
                TypeSelection.SelectedIndex = categoryIndex >= 0 ? categoryIndex : 0;
            }
            isLoaded = true;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Sets the selected standard for the filter
        /// </summary>
        private void StandardSelection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores selection changes raised while the items are being rebuilt in Init.
            if (!isLoaded) return;

            // Only string content is passed on, so the "-" entry reaches the filter as the literal
            // "-".
            if (StandardSelection.SelectedItem is ComboBoxItem selectedItem && selectedItem.Content is string standard)
            {
                FacadeFilter.Standard = standard;
            }
        }

        /// <summary>
        /// Sets the selected category for the filter
        /// </summary>
        private void TypeSelection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isLoaded) return;

            if (TypeSelection.SelectedItem is ComboBoxItem selectedItem && selectedItem.Content is string category)
            {
                FacadeFilter.Category = category;
            }
        }

        // Sets if the favorites are desired in the filter
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Both handlers read the toggle state instead of assuming true or false, so they can
            // share the same logic.
            FacadeFilter.IsFavorite = IsFavorite.IsChecked.Value;
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            FacadeFilter.IsFavorite = IsFavorite.IsChecked.Value; 
        }
        #endregion
    }
}
