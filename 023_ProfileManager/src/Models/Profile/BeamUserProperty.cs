/*
 * Holds one beam's string value for a user-defined property, keyed by a beam ID and a property ID,
 * with the value starting as an empty string. Every setter except Beam raises PropertyChanged
 * through a private helper, so only this class can raise the event.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace ProfileManager.Models.Profile
{
    [Table("Beam_BeamUserProperty")]
    public class BeamUserProperty : INotifyPropertyChanged
    {
        private int? beamID = null;
        private int? propertyID = null;
        public int? BeamID
        {
            get { return beamID; }
            set { beamID = value; OnPropertyChanged("BeamID"); }
        }
        public int? PropertyID
        {
            get { return propertyID; }
            set { propertyID = value; OnPropertyChanged("PropertyID"); }
        }
        private string value = "";
        public string Value
        {
            get { return value; }
            set { this.value = value; OnPropertyChanged("Value"); }
        }

        private UserProperty userProperty;
        public virtual UserProperty UserProperty
        {
            get { return userProperty; }
            set { userProperty = value; OnPropertyChanged("UserProperty"); }
        }

        /// <summary>
        /// Ignored in JSON so that serializing a Beam's user properties does not cycle back to the
        /// Beam.
        /// </summary>
        [JsonIgnore]
        public virtual Beam Beam { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string PropertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(PropertyName));
        }
    }
}
