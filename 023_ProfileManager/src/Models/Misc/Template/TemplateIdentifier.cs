/*
 * Names a template type through TypeName; Templates lists the templates that point to this
 * identifier and is left out of JSON.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace ProfileManager.Models.Misc.Template
{
    [Table("Misc_Template_TemplateIdentifier")]
    public class TemplateIdentifier
    {
        public int? ID { get; set; }

        public string TypeName { get; set; }


        [JsonIgnore]
        public ICollection<Template> Templates { get; set; }

    }
}
