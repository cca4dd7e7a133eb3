using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using System.Xml.Linq;

namespace ProfileManager.Models.Misc.Preset
{
    /// <summary>
    /// Holds one value of a preset; PresetID and DataID identify the row.
    /// </summary>
    [Table("Misc_Preset_PresetData")]
    public class PresetData
    {
        public int? PresetID { get; set; }
        public int? DataID { get; set; }
        public string Value { get; set; }

        public virtual Data Data { get; set; }

        [JsonIgnore]
        public Preset Preset { get; set; }

        /// <summary>
        /// Creates a XML Element representing its value and data.
        /// </summary>
        public XElement CreateSaveElement()
        {
            XElement ele = new XElement("PresetData");
            ele.Add(new XElement("Value", Value));
            ele.Add(Data.CreateSaveElement());
            return ele;
        }

        /// <summary>
        /// Tries to parse the PresetData based of its xml representation.
        /// </summary>
        public static bool TryParse(XElement element, out PresetData presetData)
        {
            presetData = new PresetData();

            if (element == null || element.Name != "PresetData")
                return false;

            XElement valueElement = element.Element("Value");
            if (valueElement != null)
                presetData.Value = valueElement.Value;

            if (Data.TryParse(element.Element("Data"), out var data))
                presetData.Data = data;
            else
                return false;

            return true;
        }
    }
}
