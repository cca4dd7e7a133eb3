/*
 * One size of an edge sheet series, with change notification on its stored properties and helpers
 * that turn its dimension rows into name-value pairs. GetDimensions maps each dimension name to
 * its value, skipping rows whose Dimension is not set.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace ProfileManager.Models.EdgeSheet
{
    /// <summary>
    /// One size of an edge sheet series with its dimensions.
    /// </summary>
    [Table("EdgeSheet_EdgeSheetElement")]
    public class EdgeSheetElement : INotifyPropertyChanged, IInspectable
    {
        public int? ID { get; set; }
        public int? IdentifierID { get; set; }

        private string size;
        public string Size { get { return size; } set { size = value; OnPropertyChanged("Size"); } }
        private bool isFavorite;
        public bool IsFavorite { get { return isFavorite; } set { isFavorite = value; OnPropertyChanged("IsFavorite"); } }
        private EdgeSheetIdentifier edgeSheetIdentifier;
        public EdgeSheetIdentifier EdgeSheetIdentifier { get { return edgeSheetIdentifier; } set { edgeSheetIdentifier = value; OnPropertyChanged("EdgeSheetIdentifier"); } }
        /// <summary>
        /// Starts as an empty observable collection; the setter may replace it with any
        /// ICollection.
        /// </summary>
        private ICollection<EdgeSheetDimension> edgeSheetDimensions = new ObservableCollection<EdgeSheetDimension>();
        public ICollection<EdgeSheetDimension> EdgeSheetDimensions { get { return edgeSheetDimensions; } set { edgeSheetDimensions = value; OnPropertyChanged("EdgeSheetDimensions"); } }

        /// <summary>
        /// Rebuilt on every read, and changes to the rows raise no PropertyChanged for it.
        /// </summary>
        public List<KeyValuePair<string, string>> Dimensions => GetDimensions().ToList();

        public Dictionary<string, string> GetDimensions()
        {
            Dictionary<string, string> output = new Dictionary<string, string>();
            foreach (EdgeSheetDimension ESD in EdgeSheetDimensions)
                if (ESD.Dimension != null)
                    output[ESD.Dimension.Name] = ESD.Value;
            return output;
        }

        public string GetImagePath()
        {
            // Gives "-" when no series is set.
            return EdgeSheetIdentifier == null ? "-" : EdgeSheetIdentifier.ImagePath;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
