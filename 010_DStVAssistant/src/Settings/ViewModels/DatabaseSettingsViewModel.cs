/*
 * Edits the ordered list of profile standards and the search tolerance held by
 * DatabaseSettings.Instance. The constructor loads the icon streams and copies the standards into
 * an observable collection of view models, sorted by their stored position. The up, down and
 * activate commands act on Selected and are enabled only while an entry is selected.
 * SaveToDatabase numbers the entries from 1 in their current collection order, so reordering the
 * list changes the stored order. The edit command opens a separate profile database window, owned
 * by the window that hosts the calling control. BoolToBrushConverter shows activated entries in
 * black and all others in gray.
 */
using System;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Globalization;
using System.Collections.Generic;

using Zenledex.NcCosting.GUI.Commands;
using DStVAssistant.ProfileDatabase.GUI.ViewModels;
using DStVAssistant.ProfileDatabase.GUI.Views;
using DStVAssistant.Settings.Icons;
using DStVAssistant.ProfileDatabase;

namespace DStVAssistant.Settings.ViewModels
{
    public class DatabaseSettingsViewModel : ISubMenuViewModel
    {
        private ICommand upButtonCommand;
        public ICommand UpButtonCommand
        {
            get
            {
                // The command is created on the first get and then cached; a set replaces the
                // cached instance.
                if (upButtonCommand == null)
                    upButtonCommand = new GenericCommand(obj => Selected != null, obj => MoveSelectedUp());
                return upButtonCommand;
            }
            set => upButtonCommand = value;
        }

        private ICommand downButtonCommand;
        public ICommand DownButtonCommand
        {
            get
            {
                if (downButtonCommand == null)
                    downButtonCommand = new GenericCommand(obj => Selected != null, obj => MoveSelectedDown());
                return downButtonCommand;
            }
            set => downButtonCommand = value;
        }

        private ICommand activateButtonCommand;
        public ICommand ActivateButtonCommand
        {
            get
            {
                if (activateButtonCommand == null)
                    activateButtonCommand = new GenericCommand(obj => Selected != null, obj => ToggleActivation());
                return activateButtonCommand;
            }
            set => activateButtonCommand = value;
        }

        private ICommand editButtonCommand;
        public ICommand EditButtonCommand
        {
            get
            {
                if (editButtonCommand == null)
                    editButtonCommand = new GenericCommand(obj => true, obj => EditDatabase(obj));
                return editButtonCommand;
            }
            set => editButtonCommand = value;
        }

        public string DatabasePath { get; set; }
        public ObservableCollection<ProfileStandardViewModel> Standards { get; set; }
        public ProfileStandardViewModel Selected { get; set; }

        public Stream UpIconStream { get; set; }
        public Stream DownIconStream { get; set; }
        public Stream ActivateIconStream { get; set; }

        /// <summary>
        /// Copied from the settings when loading and written back on save.
        /// </summary>
        public double Tolerance { get; set; }

        public DatabaseSettingsViewModel()
        {
            UpIconStream = new MemoryStream(Icons.ProfileDatabase.Up);
            DownIconStream = new MemoryStream(Icons.ProfileDatabase.Down);
            ActivateIconStream = new MemoryStream(Icons.ProfileDatabase.Activate);

            LoadFromDatabase();
        }
        
        public void SaveToDatabase()
        {
            // Each tuple holds the name, the activated flag and the position.
            var standards = new List<(string, bool, int)>();
            var activationId = 0;
            foreach (var standardViewModel in Standards)
            {
                // The pre-increment makes positions start at 1, so three entries get 1, 2 and 3;
                // LoadFromDatabase sorts by this third item.
                standards.Add((standardViewModel.Name, standardViewModel.Activated, ++activationId));
            }
            // Replaces the whole stored list, so entries removed from Standards are not kept.
            DatabaseSettings.Instance.ProfileStandards = standards;
            DatabaseSettings.Instance.DatabaseSearchTolerance = Tolerance;
            DatabaseSettings.Instance.SaveToDatabase();
        }


        private void LoadFromDatabase()
        {
            // OrderBy on Item3 restores the saved order, and entries with equal positions keep
            // their stored sequence because OrderBy is stable.
            Standards = new ObservableCollection<ProfileStandardViewModel>(DatabaseSettings.Instance.ProfileStandards.OrderBy(entry => entry.Item3).Select(entry => new ProfileStandardViewModel(entry.Item1, entry.Item2)));
            Tolerance = DatabaseSettings.Instance.DatabaseSearchTolerance;
        }

        private void MoveSelectedUp()
        {
            if (Selected != null)
            {
                var selectedId = Standards.IndexOf(Selected);
                // Math.Max keeps the target at 0 or above. For example, index 2 moves to 1, while
                // the first entry gets Move(0, 0) and stays where it is.
                Standards.Move(selectedId, Math.Max(selectedId - 1, 0));
            }
        }

        private void MoveSelectedDown()
        {
            if (Selected != null)
            {
                var selectedId = Standards.IndexOf(Selected);
                // The target is limited to the last index. With four entries, the item at index 3
                // stays at 3.
                Standards.Move(selectedId, Math.Min(selectedId + 1, Standards.Count - 1));
            }
        }

        private void ToggleActivation()
        {
            if (Selected != null)
                Selected.Activated = !Selected.Activated;
        }

        private void EditDatabase(object args)
        {
            // Stays null when the argument is not a UserControl or no Window ancestor is found;
            // the new window then has no owner.
            DependencyObject owner = null;
            if (args is UserControl control)
            {
                owner = VisualTreeHelper.GetParent(control);
                // Walks up the visual tree until it reaches a Window or runs past the root.
                while (owner != null && !(owner is Window))
                {
                    owner = VisualTreeHelper.GetParent(owner);
                }
            }
            var databaseViewModel = new ProfileDatabaseManagerViewModel();
            var databaseView = new ProfileDatabaseManagerView
            {
                DataContext = databaseViewModel
            };

            Window databaseWindow = new Window
            {
                Title = "Profile Database",
                Content = databaseView,
                Height = 520,
                Width = 900,
                Owner = owner as Window
            };

            // Show is not modal, so the settings window stays usable while the database window is
            // open.
            databaseWindow.Show();
        }
    }

    public class BoolToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only a boxed true gives black; false, null and non-bool values give gray.
            return (value is bool activated && activated) ? Brushes.Black : Brushes.Gray;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // SolidColorBrush has no == overload, so this compares references with the shared
            // Brushes.Black. A separate brush of the same color maps to false.
            return (value is SolidColorBrush brush && brush == Brushes.Black);
        }
    }
}
