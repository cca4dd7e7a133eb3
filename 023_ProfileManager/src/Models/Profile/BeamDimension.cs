/*
 * Links a beam to one named dimension and holds that dimension's value as a string, which starts
 * as an empty string rather than null. Value and Dimension raise PropertyChanged, but the two ID
 * properties do not, and their backing fields are hidden from the debugger.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics;
using System.Text.Json.Serialization;

namespace ProfileManager.Models.Profile
{
    [Table("Beam_BeamDimension")]
    public class BeamDimension : INotifyPropertyChanged
    {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? beamID = null;
        public int? BeamID {
            get => beamID;
            set => beamID = value;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? dimensionID = null;
        public int? DimensionID {
            get => dimensionID;
            set => dimensionID = value;
        }
        private string value = "";
        public string Value { 
            get { return value; }
            set { this.value = value; OnPropertyChanged("Value"); } 
        }
        private Dimension dimension = null;
        public virtual Dimension Dimension {
            get { return dimension; }
            set { dimension = value; OnPropertyChanged("Dimension"); }
        }
        /// <summary>
        /// Excluded from JSON so that serializing a Beam through its BeamDimensions does not loop
        /// back to the Beam.
        /// </summary>
        [JsonIgnore]
        public Beam Beam { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
