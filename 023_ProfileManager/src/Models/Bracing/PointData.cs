using System.ComponentModel.DataAnnotations.Schema;

namespace ProfileManager.Models.Bracing
{
    /// <summary>
    /// Named point of a bracing definition.
    /// </summary>
    [Table("Bracing_PointData")]
    public class PointData
    {
        public int? ID { get; set; }
        public string Name { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }
}
