/*
 * Models one beam profile with visibility and favorite flags, a size string, an optional link to a
 * shared identifier, and two collections of per-beam values: dimensions and user properties. Every
 * setter raises PropertyChanged with the property's name, so bound views refresh when a value is
 * reassigned. Changes inside the collections are reported only by the ObservableCollection
 * instances they start as. GetDimensions flattens the dimension rows into a name-to-value map, and
 * GetImagePath falls back when no identifier is linked.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace ProfileManager.Models.Profile
{
    [Table("Beam_Beams")]
    public class Beam : IInspectable, INotifyPropertyChanged
    {
        private int? iD = null;
        public int? ID { get { return iD; } set { iD = value; OnPropertyChanged("ID"); } }

        private bool isVisible;
        public bool IsVisible { get { return isVisible; } set { isVisible = value; OnPropertyChanged("IsVisible"); } }
        public bool IsFavorite { get { return isFavorite; } set { isFavorite = value; OnPropertyChanged("IsFavorite"); } }
        private bool isFavorite;
        public int? IdentifierID { get { return identifierID; } set { identifierID = value; OnPropertyChanged("IdentifierID"); } }
        private int? identifierID;
        public string Size { get { return size; } set { size = value; OnPropertyChanged("Size"); } }
        private string size;

        public virtual BeamIdentifier BeamIdentifier { get { return beamIdentifier; } set { beamIdentifier = value; OnPropertyChanged("BeamIdentifier"); } }
        private BeamIdentifier beamIdentifier;

        public virtual ICollection<BeamDimension> BeamDimensions { get { return beamDimensions; } set { beamDimensions = value; OnPropertyChanged("BeamDimensions"); } }
        private ICollection<BeamDimension> beamDimensions = new ObservableCollection<BeamDimension>();

        public virtual ICollection<BeamUserProperty> BeamUserProperties { get { return beamUserProperties; } set { beamUserProperties = value; OnPropertyChanged("BeamUserProperties"); } }
        private ICollection<BeamUserProperty> beamUserProperties = new ObservableCollection<BeamUserProperty>();
        /// <summary>
        /// This list is rebuilt from GetDimensions on every read, and no PropertyChanged is raised
        /// for it, so a binding sees new values only when it reads again.
        /// </summary>
        public List<KeyValuePair<string, string>> Dimensions { get { return GetDimensions().ToList(); } }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string PropertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(PropertyName));
        }

        /// <summary>
        /// Rows with no Dimension are skipped, and a repeated name keeps the last value, so rows
        /// h=100 then h=120 give {h: 120}. A linked Dimension with a null Name makes the indexer
        /// throw.
        /// </summary>
        public Dictionary<string, string> GetDimensions()
        {
            Dictionary<string, string> output = new Dictionary<string, string>();
            foreach (BeamDimension BD in BeamDimensions)
                if(BD.Dimension != null)
                    output[BD.Dimension.Name] = BD.Value;
            return output;
        }
        public string GetImagePath()
        {
            // The result is "-" only when no identifier is linked; a linked identifier with no
            // path still returns null.
            return BeamIdentifier == null ? "-" : BeamIdentifier.ImagePath;
        }
    }
}
