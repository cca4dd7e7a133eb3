/*
 * Names a user-defined property that beams carry values for through BeamUserProperty rows. ID and
 * Name raise PropertyChanged, and Name starts as an empty string.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace ProfileManager.Models.Profile
{
    [Table("Beam_UserProperty")]
    public class UserProperty : INotifyPropertyChanged
    {
        private int? iD = null;
        public int? ID
        {
            get { return iD; }
            set { iD = value; OnPropertyChanged("ID"); }
        }
        private string name = "";
        public string Name 
        {
            get { return name; }
            set { name = value; OnPropertyChanged("Name"); }
        }
        /// <summary>
        /// This has no initializer, so it is null until assigned. It is ignored in JSON so that
        /// serializing a property does not walk back through every beam value.
        /// </summary>
        [JsonIgnore]
        public virtual ICollection<BeamUserProperty> BeamUserProperties { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string PropertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(PropertyName));
        }
    }
}
