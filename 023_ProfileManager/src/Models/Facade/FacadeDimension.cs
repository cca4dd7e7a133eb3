using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace ProfileManager.Models.Facade
{
    /// <summary>
    /// One named dimension value of a facade sheet size.
    /// </summary>
    [Table("Facade_FacadeDimension")]
    public class FacadeDimension
    {
        public int? ID { get; set; }
        public int? ElementID { get; set; }
        public string Name { get; set; }
        public DimensionType_Facade Type { get; set; }
        public string Value { get; set; }

        [JsonIgnore]
        public FacadeElement FacadeElement { get; set; }
    }
}
