using System.Collections.ObjectModel;
using System.ComponentModel;

namespace DStVAssistant.Settings.ViewModels
{
    /// <summary>
    /// The settings window: its list of sub menus and the one shown.
    /// </summary>
    public class SettingsViewModel : INotifyPropertyChanged
    {
        private ISubMenuViewModel subMenuViewModel;

        public SettingsViewModel()
        {
            SubMenuListItems = new ObservableCollection<SubMenuListItem>
            {
                new SubMenuListItem(SubMenuName.NamingSettings, new NamingSettingsViewModel()),
                new SubMenuListItem(SubMenuName.FilterSettings, new FilterSettingsViewModel()),
                new SubMenuListItem(SubMenuName.DimensionReferenceSettings, new DimensionReferenceSettingsViewModel()),
                new SubMenuListItem(SubMenuName.ContourSettings, new ContourSettingsViewModel()),
                new SubMenuListItem(SubMenuName.DatabaseSettings, new DatabaseSettingsViewModel()),
            };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<SubMenuListItem> SubMenuListItems { get; }

        public ISubMenuViewModel SubMenuViewModel
        {
            get => subMenuViewModel;
            set
            {
                subMenuViewModel = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SubMenuViewModel)));
            }
        }
    }
}
