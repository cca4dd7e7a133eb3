/*
 * Joins one Template to one Data by their IDs and holds the string value that data takes for that
 * template; the Template back-reference is left out of JSON.
 */
using ProfileManager.Models.Misc.Template;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace ProfileManager.Models.Misc.Template
{
    [Table("Misc_Template_TemplateData")]
    public class TemplateData
    {
        public int? TemplateID { get; set; }
        public int? DataID { get; set; }
        public string Value { get; set; }

        public virtual Data Data { get; set; }
        [JsonIgnore]
        public Template Template { get; set; }
    }
}
