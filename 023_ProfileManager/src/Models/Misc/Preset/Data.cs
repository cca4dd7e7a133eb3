/*
 * Represents a named, typed data entry and converts it to and from an XML Data element. TryParse
 * finds the Data element, either the given one or its first Data descendant, then reads the first
 * Name and Type descendants and turns the type text into a DataType through
 * EnumStringConverter_DataType. CreateSaveElement writes the same two children, with the type as
 * the resource text of the current culture. The converter maps DataType to resource text and back,
 * and also accepts the fixed words Integer, Bool, Double and Enum.
 */
using ProfileManager.Models.Misc.Preset;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Text.Json.Serialization;
using System.Xml.Linq;

namespace ProfileManager.Models.Misc.Preset
{
    [Table("Misc_Preset_Data")]
    public class Data
    {
        public int? ID { get; set; }
        public string Name { get; set; }
        public DataType Type { get; set; }

        [JsonIgnore]
        public virtual ICollection<PresetData> PresetDatas { get; set; }

        /// <summary>
        /// Tries to parse the Data based of its xml representation.
        /// </summary>
        /// <param name="element">The Xml element</param>
        /// <param name="data">The output result</param>
        /// <returns>True if parsed successfull</returns>
        public static bool TryParse(XElement element, out Data data)
        {
            // Assigned before any check, so callers get a non-null empty Data even when false is
            // returned.
            data = new Data();

            if (element == null)
                return false;

            // Check if the element itself is a Data
            if (element.Name != "Data")
            {
                // if not, check if it has a Data, by using the first found Data Element within.
                XElement DataEle = element.Descendants("Data").FirstOrDefault();
                // With no Data descendant the element keeps its own name, so the check below fails
                // and the method returns false.
                if (DataEle != null)
                    element = DataEle;
            }

            // if after the ensure, it still not a Data
            if (element.Name == "Data")
            {

                // Descendants searches at any depth, so the first Name in document order wins,
                // even one nested further down; a missing Name leaves Name null.
                XElement nameElement = element.Descendants("Name").FirstOrDefault();
                if (nameElement != null)
                    data.Name = nameElement.Value;
                XElement typeElement = element.Descendants("Type").FirstOrDefault();
                // A missing Type leaves the enum default, and text that matches no known label
                // becomes DataType.String.
                if (typeElement != null)
                    data.Type = EnumStringConverter_DataType.GetTypeByString(typeElement.Value);

                
            }
            else
            {
                return false;
            }

            // True only means a Data element was found; Name and Type may still be unset.
            return true;
        }

        /// <summary>
        /// Creates a XML Element representing its data.
        /// </summary>
        /// <returns>The XML Element</returns>
        public XElement CreateSaveElement()
        {
            XElement ele = new XElement("Data");

            ele.Add(new XElement("Name", Name));
            // Written as the resource text of the current culture, which GetTypeByString compares
            // against when the element is read back.
            ele.Add(new XElement("Type", EnumStringConverter_DataType.GetLocalString(Type)));

            return ele;
        }

    }

    public static class EnumStringConverter_DataType
    {
        public static string GetLocalString(DataType dataTyp)
        {
            switch (dataTyp)
            {
                case DataType.Int:
                    return Properties.Resources.DataType_Integer;
                case DataType.Double:
                    return Properties.Resources.DataType_Double;
                case DataType.Bool:
                    return Properties.Resources.DataType_Bool;
                case DataType.Enum:
                    return Properties.Resources.DataType_Enum;
                case DataType.String:
                default:
                    // String and any value outside the named members fall back to the string
                    // label.
                    return Properties.Resources.DataType_String;
            }
        }
        public static DataType GetTypeByString(string type)
        {
            // Checks run in the order Int, Bool, Double, Enum with ordinal, case-sensitive
            // equality: "Double" gives Double, while "double" matches nothing and gives String.
            if (Properties.Resources.DataType_Integer == type || "Integer" == type)
                return DataType.Int;
            else if (Properties.Resources.DataType_Bool == type || "Bool" == type)
                return DataType.Bool;
            else if (Properties.Resources.DataType_Double == type || "Double" == type)
                return DataType.Double;
            else if (Properties.Resources.DataType_Enum == type || "Enum" == type)
                return DataType.Enum;
            else
                return DataType.String;
        }
    }

    
}
