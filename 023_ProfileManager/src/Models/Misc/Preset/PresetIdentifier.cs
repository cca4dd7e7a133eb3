using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using System.Xml.Linq;

namespace ProfileManager.Models.Misc.Preset
{
    /// <summary>
    /// Groups presets under a type name.
    /// </summary>
    [Table("Misc_Preset_PresetIdentifier")]
    public class PresetIdentifier
    {
        public int? ID { get; set; }

        public string TypeName { get; set; }

        [JsonIgnore]
        public ICollection<Preset> Presets { get; set; }

        /// <summary>
        /// Creates a XML Element representing the type name.
        /// </summary>
        public XElement CreateSaveElement()
        {
            return new XElement("PresetIdentifier", new XElement("TypeName", TypeName));
        }

        /// <summary>
        /// Tries to parse the PresetIdentifier based of its xml representation.
        /// </summary>
        public static bool TryParse(XElement element, out PresetIdentifier identifier)
        {
            identifier = new PresetIdentifier();

            if (element == null || element.Name != "PresetIdentifier")
                return false;

            XElement typeNameElement = element.Element("TypeName");
            if (typeNameElement == null)
                return false;

            identifier.TypeName = typeNameElement.Value;
            return true;
        }
    }
}
