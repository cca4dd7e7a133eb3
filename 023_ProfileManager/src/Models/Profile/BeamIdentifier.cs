/*
 * Describes the shared identity of a beam type: image and part paths, type, series, DSTV type, and
 * the standards and regions that apply to it, plus the beams that point to it. Most string setters
 * raise PropertyChanged, but ID, BeamRegions and Beams do not. StandardDisplay derives a
 * comma-joined label from the linked standards for display.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics;
using System.Linq;
using System.Text.Json.Serialization;

namespace ProfileManager.Models.Profile
{
    [Table("Beam_BeamIdentifier")]
    public class BeamIdentifier : INotifyPropertyChanged
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? iD = null;
        public int? ID { get { return iD; } set { iD = value; } }
        private string imagePath;
        public string ImagePath { get { return imagePath; } set { imagePath = value; OnPropertyChanged("ImagePath"); } }
        private string partPath;
        public string PartPath { get { return partPath; } set{ partPath = value; OnPropertyChanged("PartPath"); } }
        private string type;
        public string Type { get { return type; } set { type = value; OnPropertyChanged("Type"); } }
        private string series;
        public string Series { get { return series; } set { series = value; OnPropertyChanged("Series"); } }
        private string dSTVType;
        public string DSTVType { get { return dSTVType; } set { dSTVType = value; OnPropertyChanged("DSTVType"); } }
        private ICollection<BeamIdentifierStandard> beamStandards = new List<BeamIdentifierStandard>();
        public ICollection<BeamIdentifierStandard> BeamStandards { get { return beamStandards; } set { beamStandards = value; OnPropertyChanged("BeamStandards"); } }
        /// <summary>
        /// Computed on each read and ignored by JSON, since it holds no data of its own. Standards
        /// named EN and DIN give "EN,DIN" with no space, and an empty collection gives "-". Each
        /// entry needs a non-null Standard, or the Select throws.
        /// </summary>
        [JsonIgnore]
        public string StandardDisplay {
            get {
                if (BeamStandards.Count > 0)
                {
                    List<string> output = BeamStandards.Select((BS) => BS.Standard.Name).ToList();
                    return string.Join(",", output);
                }
                else
                    return "-";
            }
        }
        public ICollection<BeamIdentifierRegion> BeamRegions { get; set; } = new List<BeamIdentifierRegion>();

        /// <summary>
        /// Kept out of JSON so that a Beam serialized with its BeamIdentifier does not recurse
        /// through this back-reference.
        /// </summary>
        [JsonIgnore]
        public ICollection<Beam> Beams { get; set; } = new List<Beam>();

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
    
}
