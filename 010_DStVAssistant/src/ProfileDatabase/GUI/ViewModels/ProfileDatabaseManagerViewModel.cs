/*
 * View model for a WPF window that lists profile database entries, filters them on eight text
 * fields, and adds, edits, removes, saves or discards entries. The constructor copies the entries
 * of ProfileDatabase.Instance into an ObservableCollection and wraps it in a CollectionViewSource.
 * The window binds to the filtered view. Each filter setter refreshes that view, which runs Filter
 * again on every item. Add and remove change both the singleton database and the local collection
 * to keep them in step. Save and Cancel call the database and then close the window found by
 * walking up the visual tree from the control passed as the command parameter.
 */
using Zenledex.NcCosting.GUI.Commands;
using DStVAssistant.ProfileDatabase.GUI.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace DStVAssistant.ProfileDatabase.GUI.ViewModels
{
    public class ProfileDatabaseManagerViewModel : INotifyPropertyChanged
    {

        #region Variables

        /// <summary>
        /// Local copy of the entries shown in the grid. Any add or remove must also be made on
        /// ProfileDatabase.Instance, or the two will differ.
        /// </summary>
        private ObservableCollection<ProfileDatabaseEntry> profileEntries;

        /// <summary>
        /// Wraps profileEntries so filtering hides items without removing them from the collection.
        /// </summary>
        private CollectionViewSource viewSource;

        /// <summary>
        /// Each filter starts out as its column heading text. The matching Filter method treats
        /// that exact text (ignoring case), or an empty string, as "no filter", so a text box can
        /// show the heading as a placeholder.
        /// </summary>
        private String standardFilter = "Standard";
        private String typeFilter = "Type";
        private String nameFilter = "Name";
        private String heightFilter = "Height";
        private String widthFilter = "Width";
        private String flangeFilter = "Flange Thickness";
        private String webFilter = "Web Thickness";
        private String weightFilter = "Weight per Meter";

        /// <summary>
        /// Backing field for SelectedEntry. EditEntry reads it directly when building the dialog
        /// view model.
        /// </summary>
        private ProfileDatabaseEntry selectedEntry;
        #endregion

        #region Internal Commands
        /// <summary>
        /// Each command is created on first get and kept for later gets. A setter can replace it.
        /// </summary>
        private ICommand saveButtonCommand;
        private ICommand cancelButtonCommand;
        private ICommand removeButtonCommand;
        private ICommand editButtonCommand;
        private ICommand addButtonCommand;
        #endregion

        #region Properties
        /// <summary>
        /// Returns the filtered view, not the raw collection, so bindings see only the items that
        /// pass Filter.
        /// </summary>
        public ICollectionView ProfileEntries
        {
            get { return viewSource.View; }
        }

        public ICommand SaveButtonCommand
        {
            get
            {
                if (saveButtonCommand == null)
                {
                    saveButtonCommand = new GenericCommand(obj => true, SaveChanges);
                }
                return saveButtonCommand;
            }
            set { saveButtonCommand = value; }
        }
        public ICommand CancelButtonCommand
        {
            get
            {
                if (cancelButtonCommand == null)
                {
                    cancelButtonCommand = new GenericCommand(obj => true, Cancel);
                }
                return cancelButtonCommand;
            }
            set { cancelButtonCommand = value; }
        }

        public ICommand RemoveButtonCommand
        {
            get
            {
                if (removeButtonCommand == null)
                {
                    // Can execute only while an entry is selected. The command parameter is
                    // dropped because RemoveEntry takes none.
                    removeButtonCommand = new GenericCommand(obj => SelectedEntry != null, obj => RemoveEntry());
                }
                return removeButtonCommand;
            }
            set { removeButtonCommand = value; }
        }

        public ICommand EditButtonCommand
        {
            get
            {
                if (editButtonCommand == null)
                {
                    // Like remove, edit is offered only while an entry is selected. EditEntry also
                    // checks the selection again itself.
                    editButtonCommand = new GenericCommand(obj => SelectedEntry != null, EditEntry);
                }
                return editButtonCommand;
            }
            set { editButtonCommand = value; }
        }
        public ICommand AddButtonCommand
        {
            get
            {
                if (addButtonCommand == null)
                {
                    addButtonCommand = new GenericCommand(obj => true, AddEntry);
                }
                return addButtonCommand;
            }
            set { addButtonCommand = value; }
        }
        /// <summary>
        /// The remove and edit can-execute predicates read this property.
        /// </summary>
        public ProfileDatabaseEntry SelectedEntry
        {
            get
            {
                return selectedEntry;
            }
            set
            {
                selectedEntry = value;
                OnPropertyChanged("SelectedEntry");
            }
        }

        public String StandardFilter
        {
            get
            {
                return standardFilter;
            }
            // Every set raises the change and then refreshes the view, so each keystroke in a
            // bound text box filters the whole list again.
            set 
            { 
                standardFilter = value;
                OnPropertyChanged("StandardFilter");
                OnFilterChanged();
            }
        }

        public String TypeFilter
        {
            get
            {
                return typeFilter;
            }
            set
            {
                typeFilter = value;
                OnPropertyChanged("TypeFilter");
                OnFilterChanged();
            }
        }
        public String NameFilter
        {
            get
            {
                return nameFilter;
            }
            set
            {
                nameFilter = value;
                OnPropertyChanged("NameFilter");
                OnFilterChanged();
            }
        }
        public String HeightFilter    
        {
            get
            {
                return heightFilter;
            }
            set
            {
                heightFilter = value;
                OnPropertyChanged("HeightFilter");
                OnFilterChanged();
            }
        }
        public String WidthFilter
        {
            get
            {
                return widthFilter;
            }
            set
            {
                widthFilter = value;
                OnPropertyChanged("WidthFilter");
                OnFilterChanged();
            }
        }
        public String FlangeFilter
        {
            get
            {
                return flangeFilter;
            }
            set
            {
                flangeFilter = value;
                OnPropertyChanged("FlangeFilter");
                OnFilterChanged();
            }
        }
        public String WebFilter
        {
            get
            {
                return webFilter;
            }
            set
            {
                webFilter = value;
                OnPropertyChanged("WebFilter");
                OnFilterChanged();
            }
        }
        public String WeightFilter
        {
            get
            {
                return weightFilter;
            }
            set
            {
                weightFilter = value;
                OnPropertyChanged("WeightFilter");
                OnFilterChanged();
            }
        }
        #endregion

        #region Property Changed Handling

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name. The null-conditional call skips the call when
        /// no handler is attached.
        /// </summary>
        private void OnPropertyChanged(String name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion
        /// <summary>
        /// Takes a one-time snapshot of GetAllEntries. Later database changes made elsewhere do not
        /// show here. The Filter handler is attached only after Source is set, because the View is
        /// built from the Source.
        /// </summary>
        public ProfileDatabaseManagerViewModel()
        {
            profileEntries = new ObservableCollection<ProfileDatabaseEntry>(ProfileDatabase.Instance.GetAllEntries());
            viewSource = new CollectionViewSource();
            viewSource.Source = profileEntries;
            ProfileEntries.Filter += Filter;
        }


        #region Filtering Methods

        /// <summary>
        /// The placeholder check ignores case, but Contains is case-sensitive. For example, the
        /// filter "EN" matches Standard "EN 10365", while "en" does not.
        /// </summary>
        private Boolean FilterStandard(Object item)
        {
            if(String.IsNullOrEmpty(StandardFilter) || String.Equals(StandardFilter, "Standard", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return (item as ProfileDatabaseEntry).Standard.Contains(StandardFilter);
        }

        private Boolean FilterName(Object item)
        {
            if (String.IsNullOrEmpty(NameFilter) || String.Equals(NameFilter, "Name", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return (item as ProfileDatabaseEntry).Name.Contains(NameFilter);
        }

        private Boolean FilterType(Object item)
        {
            if (String.IsNullOrEmpty(TypeFilter) || String.Equals(TypeFilter, "Type", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            // Matches against the string form of BeamType, so the filter text must match that
            // text's spelling and case.
            return (item as ProfileDatabaseEntry).BeamType.ToString().Contains(TypeFilter);
        }

        private Boolean FilterHeight(Object item)
        {
            if (String.IsNullOrEmpty(HeightFilter) || String.Equals(HeightFilter, "Height", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            // Numbers are matched as text, not by value. A filter of "20" keeps heights shown as
            // 200, 120 and 20.5 alike.
            return (item as ProfileDatabaseEntry).Height.ToString().Contains(HeightFilter);
        }

        private Boolean FilterWidth(Object item)
        {
            if (String.IsNullOrEmpty(WidthFilter) || String.Equals(WidthFilter, "Width", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return (item as ProfileDatabaseEntry).Width.ToString().Contains(WidthFilter);
        }

        private Boolean FilterFlange(Object item)
        {
            if (String.IsNullOrEmpty(FlangeFilter) || String.Equals(FlangeFilter, "Flange Thickness", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            // Same text matching as the other numeric filters, applied to FlangeThickness.
            return (item as ProfileDatabaseEntry).FlangeThickness.ToString().Contains(FlangeFilter);
        }

        private Boolean FilterWeb(Object item)
        {
            if (String.IsNullOrEmpty(WebFilter) || String.Equals(WebFilter, "Web Thickness", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return (item as ProfileDatabaseEntry).WebThickness.ToString().Contains(WebFilter);
        }

        private Boolean FilterWeight(Object item)
        {
            if (String.IsNullOrEmpty(WeightFilter) || String.Equals(WeightFilter, "Weight per Meter", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return (item as ProfileDatabaseEntry).WeightPerMeter.ToString().Contains(WeightFilter);
        }
        /// <summary>
        /// An item is shown only if every one of the eight filters accepts it. The &amp;&amp; chain
        /// stops at the first filter that rejects the item.
        /// </summary>
        private Boolean Filter(Object item)
        {
            return FilterStandard(item) && FilterName(item) && FilterType(item) && FilterHeight(item) && FilterWidth(item) && FilterFlange(item) && FilterWeb(item) && FilterWeight(item);
        }
        /// <summary>
        /// The view does not re-filter on its own when a filter string changes, so Refresh makes it
        /// evaluate Filter again for all items.
        /// </summary>
        private void OnFilterChanged()
        {
            viewSource.View.Refresh();
        }

        #endregion

        #region Button Actions

        /// <summary>
        /// The parameter is expected to be the UserControl hosting the button. Its visual ancestors
        /// are walked until a Window is found, so that window can become the dialog's owner.
        /// </summary>
        private void AddEntry(Object args)
        {
            
            DependencyObject parentWindow = null;
            if (args is UserControl control)
            {
                parentWindow = VisualTreeHelper.GetParent(control);

                // If no Window ancestor exists, the loop ends with null, and the dialog opens
                // without an owner.
                while (parentWindow!= null)
                {
                    if(parentWindow is Window)
                    {
                        break;
                    }
                    parentWindow = VisualTreeHelper.GetParent(parentWindow);
                }
            }

            ProfileEntryDialogViewModel dialogViewModel = new ProfileEntryDialogViewModel();
            ProfileEntryDialogView dialog = new ProfileEntryDialogView()
            {
                DataContext = dialogViewModel,
                Owner = parentWindow as Window
            };

            // ShowDialog blocks until the dialog closes. Only a DialogResult of true counts as
            // confirmation; false and null both discard the new entry.
            dialog.ShowDialog();


            if (dialog.DialogResult == true)
            {
                // The entry is added to the database and to the local collection. The view picks
                // up the collection change and applies the current filters, so a new entry that
                // does not match them stays hidden.
                ProfileDatabase.Instance.AddEntry(dialogViewModel.ProfileEntry);
                profileEntries.Add(dialogViewModel.ProfileEntry);
            }
        }

        private void EditEntry(Object args)
        {
            DependencyObject parentWindow = null;
            if (args is UserControl control)
            {
                parentWindow = VisualTreeHelper.GetParent(control);

                while (parentWindow != null)
                {
                    if (parentWindow is Window)
                    {
                        break;
                    }
                    parentWindow = VisualTreeHelper.GetParent(parentWindow);
                }
            }
            if (SelectedEntry != null)
            {
                // The dialog view model is built from the selected entry. Values are copied back
                // field by field only after the dialog is confirmed, so cancelling leaves the
                // entry unchanged.
                ProfileEntryDialogViewModel dialogViewModel = new ProfileEntryDialogViewModel(selectedEntry);
                ProfileEntryDialogView dialog = new ProfileEntryDialogView()
                {
                    DataContext = dialogViewModel,
                    Owner = parentWindow as Window
                };

                dialog.ShowDialog();

                if (dialog.DialogResult == true)
                {
                    SelectedEntry.Standard = dialogViewModel.ProfileEntry.Standard;
                    SelectedEntry.BeamType = dialogViewModel.ProfileEntry.BeamType;
                    SelectedEntry.Name = dialogViewModel.ProfileEntry.Name;
                    SelectedEntry.Height = dialogViewModel.ProfileEntry.Height;
                    SelectedEntry.Width = dialogViewModel.ProfileEntry.Width;
                    SelectedEntry.FlangeThickness = dialogViewModel.ProfileEntry.FlangeThickness;
                    SelectedEntry.WebThickness = dialogViewModel.ProfileEntry.WebThickness;
                    SelectedEntry.WeightPerMeter = dialogViewModel.ProfileEntry.WeightPerMeter;
                    // Changing properties of an existing item does not make the view re-filter.
                    // Refresh re-checks the edited entry against the current filters.
                    viewSource.View.Refresh();
                }
            }
        }

        /// <summary>
        /// The database removes the entry by Id, while the local collection removes the same object
        /// reference. Both removals read SelectedEntry, so it must still hold the entry at that
        /// point.
        /// </summary>
        private void RemoveEntry()
        {
            if (SelectedEntry != null)
            {
                ProfileDatabase.Instance.RemoveEntry(SelectedEntry.Id);
                profileEntries.Remove(SelectedEntry);
            }
        }

        /// <summary>
        /// Writes the database first and then closes the nearest Window ancestor of the passed
        /// control. If no such control or window exists, the save still happens but nothing closes.
        /// </summary>
        private void SaveChanges(Object args)
        {
            ProfileDatabase.Instance.SaveDatabase();

            DependencyObject parentWindow = null;
            if (args is UserControl control)
            {
                parentWindow = VisualTreeHelper.GetParent(control);

                while (parentWindow != null)
                {
                    if (parentWindow is Window window)
                    {
                        window.Close();
                        break;
                    }
                    parentWindow = VisualTreeHelper.GetParent(parentWindow);
                }
            }
        }

        /// <summary>
        /// Asks the database to reset, then closes the hosting window the same way SaveChanges
        /// does. The local profileEntries collection is not reloaded here.
        /// </summary>
        private void Cancel(Object args)
        {
            ProfileDatabase.Instance.ResetDatabase();

            DependencyObject parentWindow = null;
            if (args is UserControl control)
            {
                parentWindow = VisualTreeHelper.GetParent(control);

                while (parentWindow != null)
                {
                    if (parentWindow is Window window)
                    {
                        window.Close();
                        break;
                    }
                    parentWindow = VisualTreeHelper.GetParent(parentWindow);
                }
            }
        }

        #endregion
    }
}
