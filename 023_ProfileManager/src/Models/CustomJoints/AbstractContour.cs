using System.ComponentModel.DataAnnotations.Schema;

namespace ProfileManager.Models.CustomJoints
{
    /// <summary>
    /// One stored contour segment (line or arc).
    /// </summary>
    [Table("CustomJoints_AbstractContour")]
    public class AbstractContour
    {
        public int? ID { get; set; }
        public AbstractGeoType Type { get; set; }
    }
}
