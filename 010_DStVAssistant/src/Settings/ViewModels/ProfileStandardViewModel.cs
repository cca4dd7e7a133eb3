using System.ComponentModel;

namespace DStVAssistant.Settings.ViewModels
{
    /// <summary>
    /// One profile standard in the database settings list: its name and whether it is searched.
    /// </summary>
    public class ProfileStandardViewModel : INotifyPropertyChanged
    {
        private bool activated;

        public ProfileStandardViewModel(string name, bool activated)
        {
            Name = name;
            this.activated = activated;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; }

        public bool Activated
        {
            get => activated;
            set
            {
                activated = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Activated)));
            }
        }
    }
}
