/*
 * A series of edge sheets with change notification: each setter raises PropertyChanged with its
 * property name, even when the value is unchanged.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;

namespace ProfileManager.Models.EdgeSheet
{
    /// <summary>
    /// Series of edge sheets: type, image and part file shared by its sizes.
    /// </summary>
    [Table("EdgeSheet_EdgeSheetIdentifier")]
    public class EdgeSheetIdentifier : INotifyPropertyChanged
    {
        /// <summary>
        /// The key raises no notification.
        /// </summary>
        public int? ID { get; set; }

        private string imagePath;
        public string ImagePath { get { return imagePath; } set { imagePath = value; OnPropertyChanged("ImagePath"); } }
        private string partPath;
        public string PartPath { get { return partPath; } set { partPath = value; OnPropertyChanged("PartPath"); } }
        private string series;
        public string Series { get { return series; } set { series = value; OnPropertyChanged("Series"); } }
        private EdgeSheetType edgeSheetType;
        public EdgeSheetType EdgeSheetType { get { return edgeSheetType; } set { edgeSheetType = value; OnPropertyChanged("EdgeSheetType"); } }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
