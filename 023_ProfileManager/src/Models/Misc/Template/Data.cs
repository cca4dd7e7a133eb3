/*
 * Defines the data entry used by templates: an ID, a name and a DataType, stored in
 * Misc_Template_Data and linked to templates through TemplateData rows. The converter below
 * repeats the mapping of the preset namespace as a separate type, turning DataType into resource
 * text and back without any XML handling.
 */
using ProfileManager.Models.Misc.Template;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace ProfileManager.Models.Misc.Template
{
    [Table("Misc_Template_Data")]
    public class Data
    {
        public int? ID { get; set; }
        public string Name { get; set; }
        public DataType Type { get; set; }

        /// <summary>
        /// Kept out of JSON; the link rows refer back to this entry through their Data property.
        /// </summary>
        [JsonIgnore]
        public virtual ICollection<TemplateData> TemplateDatas { get; set; }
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
                    return Properties.Resources.DataType_String;
            }
        }
        /// <summary>
        /// Unknown text falls back to String, so a label such as "Float" is read as
        /// DataType.String.
        /// </summary>
        public static DataType GetTypeByString(string type)
        {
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
