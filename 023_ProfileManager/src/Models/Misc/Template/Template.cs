/*
 * Holds a named template, its identifier and the data values attached to it, with a flag for the
 * default parameter sets.
 */
using ProfileManager.Models.Misc.Preset;
using ProfileManager.Models.Misc.Template;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Text.Json.Serialization;

namespace ProfileManager.Models.Misc.Template
{
    [Table("Misc_Template_Template")]
    public class Template
    {
        public int? ID { get; set; }
        public int? IdentifierID { get; set; }
        public string Name { get; set; }

        public TemplateIdentifier TemplateIdentifier { get; set; }

        public ICollection<TemplateData> TemplateDatas { get; set; }

        /// <summary>
        /// Returns the Value of the first attached entry whose data is named exactly "Path", or
        /// null if none; TemplateDatas and each entry's Data must be loaded, as a null there
        /// throws.
        /// </summary>
        [JsonIgnore]
        public string Path => TemplateDatas
                                    .Where(TD => TD.Data.Name == "Path")
                                    .Select(TD => TD.Value)
                                    .FirstOrDefault();

        /// <summary>
        /// Defines if this Template are one of the default Parameter sets
        /// </summary>
        public bool IsDefaultPart { get; set; } = false;
    }
}
