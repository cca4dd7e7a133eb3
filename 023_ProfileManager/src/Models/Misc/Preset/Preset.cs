using ProfileManager.Models.Misc.Template;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Text.Json.Serialization;
using System.Xml.Linq;

namespace ProfileManager.Models.Misc.Preset
{
    [Table("Misc_Preset_Preset")]
    public class Preset
    {
        public int? ID { get; set; }
        public int? IdentifierID { get; set; }
        public string Name { get; set; }

        public PresetIdentifier PresetIdentifier { get; set; }

        public ICollection<PresetData> PresetDatas { get; set; }

        /// <summary>
        /// Creates a XML Represenation of the current Preset.
        /// </summary>
        /// <returns>The XML Element</returns>
        public XElement CreateSaveElement()
        {
            // Order of children is Name, PresetIdentifier, PresetDatas; TryParse searches by name,
            // so it does not rely on this order.
            var _preset = new XElement("Preset");

            _preset.Add(new XElement("Name", Name));

            // Throws if PresetIdentifier is null.
            _preset.Add(PresetIdentifier.CreateSaveElement());

            XElement PresetDatas = new XElement("PresetDatas");
            // Throws if PresetDatas is null; an empty collection writes an empty PresetDatas
            // element.
            foreach (var ele in this.PresetDatas)
            {
                PresetDatas.Add(ele.CreateSaveElement());
            }

            _preset.Add(PresetDatas);

            return _preset;
        }

        /// <summary>
        /// Tries to parse the XML representation into the <see cref="Preset"/> type
        /// </summary>
        /// <param name="element">The Xml element</param>
        /// <param name="preset">The parsed output</param>
        /// <returns>True if Suscessfull</returns>
        public static bool TryParse(XElement element, out Preset preset)
        {
            // The out value is never null, even on failure.
            preset = new Preset();

            if (element == null)
                return false;

            // Check if the element itself is a Preset
            if (element.Name != "Preset")
            {
                // if not, check if it has an Preset, by using the first found Preset Element within.
                XElement projElement = element.Descendants("Preset").FirstOrDefault();

                if (projElement != null)
                    element = projElement;
            }

            // if after the ensure, it still not a Preset
            if (element.Name == "Preset")
            {
                // Descendants looks at any depth, so a Name inside the identifier or a data entry
                // would be taken if it came first; the Name written first by CreateSaveElement
                // keeps the preset name in front.
                XElement nameElement = element.Descendants("Name")?.FirstOrDefault();
                if (nameElement != null)
                    preset.Name = nameElement.Value;

                XElement presetDatas = element.Descendants("PresetDatas")?.FirstOrDefault();
                if (presetDatas != null)
                {
                    List<PresetData> presetDataList = new List<PresetData>();
                    // Entries that fail to parse are skipped silently instead of failing the whole
                    // preset.
                    foreach (var presetDataNode in presetDatas.Elements())
                    {
                        if (PresetData.TryParse(presetDataNode, out var _pd))
                            presetDataList.Add(_pd);
                    }

                    // Left null when there is no PresetDatas element, which makes
                    // CreateSaveElement throw later.
                    preset.PresetDatas = presetDataList;
                }

                XElement identifierEle = element.Descendants("PresetIdentifier")?.FirstOrDefault();
                // If the identifier is missing or fails to parse, the identifier stays null and
                // the parse still succeeds.
                if (identifierEle != null && Misc.Preset.PresetIdentifier.TryParse(identifierEle, out var identifier))
                    preset.PresetIdentifier = identifier;
            }
            else
            {
                return false;
            }

            return true;
        }
    }

    
}
