/*
 * Supplies the filter panel that narrows the profile list by standard and cross-section type,
 * showing either all entries or favorites only. Once the control has loaded, Init fills the
 * Standards list and then LoadTypes fills Types for the chosen standard. Choices in the two combo
 * boxes are written into BeamIdentifierFilter, whose change notifications other controls observe.
 * The static ProfileSeriesSelection.SuppressEvent flag is raised while Types is rebuilt, so
 * listeners that check it ignore changes made during the rebuild. A converter class here maps
 * booleans to Visibility values for bindings.
 */
using ProfileManager.GUI.Profile;
using ProfileManager.Helper;
using ProfileManager.Service.Access.User;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ProfileManager.GUI.UserControls
{
    /// <summary>
    /// Interaction logic for ProfileFilter.xaml
    /// </summary>
    public partial class ProfileFilter : UserControl
    {
        /// <summary>
        /// Bound through DataContext; the code below never reads or writes it.
        /// </summary>
        public FilterLevel2 BeamFilter { get; set; } = new FilterLevel2();
        /// <summary>
        /// Holds the chosen Norm, Type and IsFavorite flag; other controls subscribe to its
        /// PropertyChanged.
        /// </summary>
        public Helper.BeamFilter BeamIdentifierFilter { get; set; } = new Helper.BeamFilter();

        /// <summary>
        /// Item lists bound to the two combo boxes; index 0 of each is always the "-" placeholder
        /// that means "no restriction".
        /// </summary>
        public ObservableCollection<string> Standards { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> Types { get; set; } = new ObservableCollection<string>();

        public ProfileFilter()
        {
            // The control binds to its own properties, so XAML bindings resolve against Standards,
            // Types and the filter objects above.
            DataContext = this;

            Log.Write("Creating ProfileFilter.");
            Log.Write("Initialize Components for ProfileFilter.");
            InitializeComponent();

            Loaded += ProfileFilter_Loaded;
        }

        /// <summary>
        /// Populates the lists only after loading, when the named combo boxes exist, and subscribes
        /// to the filter afterwards so Init's own changes do not trigger it.
        /// </summary>
        private void ProfileFilter_Loaded(object sender, RoutedEventArgs e)
        {
            Log.Write("Custom Init for ProfileFilter");
            Init();

            BeamIdentifierFilter.PropertyChanged += BeamIdentifierFilter_PropertyChanged;
        }

        /// <summary>
        /// Only a change to IsFavorite rebuilds the lists, switching between all and favorite data;
        /// Norm or Type changes are left to other subscribers. Nothing happens while a rebuild has
        /// SuppressEvent raised.
        /// </summary>
        private void BeamIdentifierFilter_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!ProfileSeriesSelection.SuppressEvent)
            {
                if (e.PropertyName == "IsFavorite")
                {
                    Init();
                }
            }
        }

        /// <summary>
        /// Rebuilds Standards from scratch and resets the selection to the placeholder, then
        /// reloads Types for that selection.
        /// </summary>
        private void Init()
        {
            Standards.Clear();
            Standards.Add("-");
            Combo_Norms.SelectedIndex = 0;

            if (!BeamIdentifierFilter.IsFavorite)
            {
                // Waits synchronously on the controller task's Result. Any "-" returned by the
                // controller is skipped so the placeholder appears only once.
                foreach (var standard in StandardController.GetNorms().Result)
                {
                    if (standard != "-")
                    {
                        Standards.Add(standard);
                    }
                }
            }
            else
            {
                foreach (var standard in StandardController.GetFavoriteNorms().Result)
                {
                    if (standard != "-")
                    {
                        Standards.Add(standard);
                    }
                }
            }

            LoadTypes();
        }

        #region event handler
        /// <summary>
        /// Copies a string selection into BeamIdentifierFilter.Norm, which notifies subscribers,
        /// then reloads the types for that standard. With nothing selected, Norm keeps its previous
        /// value.
        /// </summary>
        private void Combo_Region_Selected(object sender, RoutedEventArgs e)
        {
            if (Combo_Norms.SelectedItem != null)
            {

                if (Combo_Norms.SelectedItem is string comboSelectedText)
                {
                    BeamIdentifierFilter.Norm = comboSelectedText;
                }
            }            

            LoadTypes();
        }

        /// <summary>
        /// Rebuilds Types for the current standard. For example, with "-" or no standard selected
        /// it lists every type (or every favorite type); with a named standard it asks the
        /// controller for that standard's types only.
        /// </summary>
        private void LoadTypes()
        {
            // Raised for the whole rebuild so that selection changes caused by clearing and
            // refilling Types do not reach filter listeners; it is lowered again at the end.
            ProfileSeriesSelection.SuppressEvent = true;
            Types.Clear();
            Types.Add("-");

            if (!BeamIdentifierFilter.IsFavorite)
            {
                string comboSelectedText = "";
                if (Combo_Norms.SelectedItem is string test)
                {
                    comboSelectedText = test;
                }
                if (string.IsNullOrEmpty(comboSelectedText) || comboSelectedText == "-")
                {
                    foreach (var type in TypeController.GetTypes().Result)
                    {
                        Types.Add(type);
                    }
                }
                else
                {
                    foreach (var type in TypeController.GetTypes(Combo_Norms.SelectedItem as string).Result)
                    {
                        Types.Add(type);
                    }
                }

            }
            else
            {
                string comboSelectedText = "";
                if (Combo_Norms.SelectedItem is string test)
                {
                    comboSelectedText = test;
                }

                if (string.IsNullOrEmpty(comboSelectedText) || comboSelectedText == "-")
                {
                    foreach (var type in TypeController.GetFavoriteTypes().Result)
                    {
                        Types.Add(type);
                    }
                }
                else
                {
                    foreach (var type in TypeController.GetFavoriteTypes(Combo_Norms.SelectedItem as string).Result)
                    {
                        Types.Add(type);
                    }
                }
            }

            // Clearing the list leaves no selection, so the placeholder is selected again rather
            // than showing an empty combo box.
            if (Combo_CrossSection.SelectedIndex == -1)
            {
                Combo_CrossSection.SelectedIndex = 0;
            }

            ProfileSeriesSelection.SuppressEvent = false;
        }

        /// <summary>
        /// Taken together, both branches assign Type whenever the combo box is enabled and has a
        /// selected item, including the "-" placeholder at index 0. A disabled combo box leaves
        /// Type unchanged.
        /// </summary>
        private void Combo_CrossSection_Selected(object sender, RoutedEventArgs e)
        {
            if (Combo_CrossSection.SelectedIndex != 0 && Combo_CrossSection.IsEnabled)
            {
                if (Combo_CrossSection.SelectedItem != null)
                {
                    BeamIdentifierFilter.Type = Combo_CrossSection.SelectedItem as string;
                }
            }
            else
            {

                if (Combo_CrossSection.IsEnabled && Combo_CrossSection.SelectedItem != null)
                {
                    BeamIdentifierFilter.Type = Combo_CrossSection.SelectedItem as string;
                }
            }
        }
        #endregion
    }


    /// <summary>
    /// Maps true to Visible, and false, null or any non-bool value to Collapsed.
    /// </summary>
    public class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter

            , CultureInfo culture)
        {
            if (value is bool)
            {
                bool val = (bool)value;

                if (val)
                {
                    return Visibility.Visible;
                }
            }

            return Visibility.Collapsed;
        }

        /// <summary>
        /// Maps Visible back to true; Hidden, Collapsed or any non-Visibility value map to false.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter
            , CultureInfo culture)
        {
            if (value is Visibility)
            {
                Visibility visivility = (Visibility)value;

                switch (visivility)
                {
                    case Visibility.Visible:
                        return true;

                    case Visibility.Hidden:
                        return false;

                    case Visibility.Collapsed:
                        return false;
                }
            }

            return false;
        }
    }

}
