/*
 * Names a dimension that beam dimension rows refer to, with a type and the rows that use it. Only
 * Name raises PropertyChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics;
using System.Text.Json.Serialization;

namespace ProfileManager.Models.Profile
{
    [Table("Beam_Dimensions")]
    public class Dimension : INotifyPropertyChanged
    {
        /// <summary>
        /// Marks ID as the primary key, which is null until it is assigned.
        /// </summary>
        [Key]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int? ID { get; set; } = null;
        private string name;
        public string Name { get { return name; } set { name = value;  OnPropertyChanged("Name"); } }
        public DimensionType DimensionType { get; set; }
        /// <summary>
        /// This has no initializer, so it stays null until set. It is kept out of JSON to avoid a
        /// cycle through BeamDimension.
        /// </summary>
        [JsonIgnore]
        public virtual ICollection<BeamDimension> BeamDimensions { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
