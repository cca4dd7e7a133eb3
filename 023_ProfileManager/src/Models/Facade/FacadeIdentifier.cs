using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace ProfileManager.Models.Facade
{
    /// <summary>
    /// Series of facade sheets: sheet type, standard, category and image shared by its sizes.
    /// </summary>
    [Table("Facade_FacadeIdentifier")]
    public class FacadeIdentifier
    {
        public int? ID { get; set; }
        public string Series { get; set; }
        public string ImagePath { get; set; }
        public FacadeSheetType FacadeSheetType { get; set; }
        public string Standard { get; set; }
        public string Category { get; set; }

        [JsonIgnore]
        public ICollection<FacadeElement> FacadeElements { get; set; }
    }
}
