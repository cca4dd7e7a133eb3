/*
 * Instance filter meant for data binding: each setter stores its value and then raises
 * PropertyChanged with the property's name. It raises the event even when the value is unchanged,
 * so listeners may refilter without any real change.
 */
using System.ComponentModel;

namespace ProfileManager.GUI.Helper
{
    /// <summary>
    /// Norm, type and favourite filter of the beam series; "-" stands for no filter.
    /// </summary>
    public class BeamFilter : INotifyPropertyChanged
    {
        private string norm = "-";
        public string Norm { get => norm; set { norm = value; OnPropertyChanged(nameof(Norm)); } }
        private string type = "-";
        public string Type { get => type; set { type = value; OnPropertyChanged(nameof(Type)); } }
        private bool isFavorite;
        public bool IsFavorite { get => isFavorite; set { isFavorite = value; OnPropertyChanged(nameof(IsFavorite)); } }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The event's sender is this filter, and the name passed is the one given by the setter.
        /// </summary>
        private void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
