/*
 * Links an edge sheet element to a dimension and holds the value as text. Value and Dimension
 * raise PropertyChanged for bindings, while the two ids do not.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;

namespace ProfileManager.Models.EdgeSheet
{
    /// <summary>
    /// Links one edge sheet element to one dimension and holds its value.
    /// </summary>
    [Table("EdgeSheet_EdgeSheetDimension")]
    public class EdgeSheetDimension : INotifyPropertyChanged
    {
        public int? ElementID { get; set; }
        public int? DimensionID { get; set; }

        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        private string value = "";
        public string Value { get { return value; } set { this.value = value; OnPropertyChanged("Value"); } }

        private Dimension dimension;
        public Dimension Dimension { get { return dimension; } set { dimension = value; OnPropertyChanged("Dimension"); } }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
