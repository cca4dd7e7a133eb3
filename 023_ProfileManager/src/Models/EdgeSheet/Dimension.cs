using System.ComponentModel.DataAnnotations.Schema;

namespace ProfileManager.Models.EdgeSheet
{
    /// <summary>
    /// Named dimension definition of edge sheets.
    /// </summary>
    [Table("EdgeSheet_Dimension")]
    public class Dimension
    {
        public int? ID { get; set; }
        public string Name { get; set; }
        public DimensionType_EdgeSheet Type { get; set; }
    }
}
