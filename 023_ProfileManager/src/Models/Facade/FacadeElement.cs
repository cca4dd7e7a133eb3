/*
 * Data model of one size of a facade series, holding its dimension rows and the identifier that
 * owns it. GetDimensions folds the dimension rows into a name-to-value dictionary. Dimensions
 * builds a new list from that dictionary on every read, so edits to FacadeDimensions show up the
 * next time it is read. GetImagePath takes the picture from the owning identifier.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace ProfileManager.Models.Facade
{
    /// <summary>
    /// One size of a facade series with its dimensions.
    /// </summary>
    [Table("Facade_FacadeElement")]
    public class FacadeElement : IInspectable
    {
        public int? ID { get; set; }
        public int? IdentifierID { get; set; }
        public string Size { get; set; }
        public bool IsFavorite { get; set; }

        public FacadeIdentifier FacadeIdentifier { get; set; }
        /// <summary>
        /// Starts as an empty list, so GetDimensions and Dimensions also work on an element built
        /// in code that never had rows assigned.
        /// </summary>
        public ICollection<FacadeDimension> FacadeDimensions { get; set; } = new List<FacadeDimension>();

        public List<KeyValuePair<string, string>> Dimensions => GetDimensions().ToList();

        public Dictionary<string, string> GetDimensions()
        {
            Dictionary<string, string> output = new Dictionary<string, string>();
            // If two rows share a name, the later one wins: rows "h"=10 and then "h"=12 give h=12.
            // A row with a null Name makes the dictionary indexer throw.
            foreach (FacadeDimension FD in FacadeDimensions)
                output[FD.Name] = FD.Value;
            return output;
        }

        public string GetImagePath()
        {
            // Returns "-" while no identifier is attached; otherwise it returns the identifier's
            // ImagePath as stored, which may itself be null.
            return FacadeIdentifier == null ? "-" : FacadeIdentifier.ImagePath;
        }
    }
}
