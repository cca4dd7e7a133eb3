/*
 * Holds one Template and stores named, typed values in its TemplateDatas list as invariant-culture
 * text, reading them back through TryGet methods that parse each type. It follows the same storage
 * and lookup rules as PresetBuilder but has no reflection walk. It adds two conveniences:
 * TemplatePath, kept as a string entry named "Path", and IsDefaultPart, passed straight through to
 * the template.
 */
using ProfileManager.Models.Misc;
using ProfileManager.Models.Misc.Template;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ProfileManager.Service.Access.Helper
{
    /// <summary>
    /// TemplateBuilder is a helper class to create and read Template.
    /// </summary>
    public class TemplateBuilder
    {
        /// <summary>
        /// The wrapped template. Its list must be non-null for AddData and lookups, which the
        /// name-and-type constructor ensures.
        /// </summary>
        private Models.Misc.Template.Template Template;

        /// <summary>
        /// Path of the template file
        /// </summary>
        public string TemplatePath
        {
            get
            {
                // Returns an empty string when no "Path" entry exists, so callers cannot tell a
                // missing path from an empty one.
                return TryGetStringValue("Path", out string path) ? path : "";

            }
            set
            {
                // Updates the first "Path" entry in place, so repeated sets never add duplicates;
                // the entry keeps whatever type tag it already had, and only the first set appends
                // a new string entry.
                var existing = FindDataByName("Path");
                if (existing != null)
                {
                    existing.Value = value;
                }
                else
                {
                    AddData("Path", value);
                }
            }
        }

        /// <summary>
        /// Innitialisies a new TemplateBuilder
        /// </summary>
        public TemplateBuilder(string name, string type)
        {
            Template = new Models.Misc.Template.Template()
            {
                Name = name,
                TemplateIdentifier = new TemplateIdentifier() { TypeName = type },
                TemplateDatas = new List<TemplateData>()
            };
        }

        /// <summary>
        /// Uses the given template rather than creating a new one, so edits through this builder
        /// change it.
        /// </summary>
        public TemplateBuilder(Models.Misc.Template.Template template)
        {
            Template = template;
        }

        /// <summary>
        /// Retrieves a build template
        /// </summary>
        public Models.Misc.Template.Template GetTemplate()
        {
            return Template;
        }

        public bool IsDefaultPart
        {
            get
            {
                return Template.IsDefaultPart;
            }
            set
            {
                Template.IsDefaultPart = value;
            }
        }

        /// <summary>
        /// Same naming rule as the preset builder: a non-empty prefix is prepended directly to the
        /// name.
        /// </summary>
        private void AddData(string name, string value, DataType type, string prefix = "")
        {
            Template.TemplateDatas.Add(new TemplateData()
            {
                Value = value,
                Data = new Data() { Name = string.IsNullOrEmpty(prefix) ? name : prefix + name, Type = type }
            });
        }
        /// <summary>
        /// Text formats: bools as "True" or "False", ints and doubles in invariant culture, enums
        /// through ToString.
        /// </summary>
        public void AddData(string name, string value, string prefix = "") => AddData(name, value, DataType.String, prefix);
        public void AddData(string name, bool value, string prefix = "") => AddData(name, value.ToString(CultureInfo.InvariantCulture), DataType.Bool, prefix);
        public void AddData(string name, int value, string prefix = "") => AddData(name, value.ToString(CultureInfo.InvariantCulture), DataType.Integer, prefix);
        public void AddData(string name, double value, string prefix = "") => AddData(name, value.ToString(CultureInfo.InvariantCulture), DataType.Double, prefix);
        public void AddData(string name, Enum value, string prefix = "") => AddData(name, value.ToString(), DataType.Enumeration, prefix);

        private TemplateData FindDataByName(string name)
        {
            // The first exact, case-sensitive name match wins; null when the name is absent.
            return Template.TemplateDatas.Where(P => P.Data.Name == name).FirstOrDefault();
        }

        public bool TryGetStringValue(string name, out string value)
        {
            value = string.Empty;
            var ret = FindDataByName(name);
            if (ret != null)
            {
                value = ret.Value;
                return true;
            }
            return false;
        }

        public bool TryGetBoolValue(string name, out bool value)
        {
            value = false;
            var ret = FindDataByName(name);
            if (ret != null)
            {
                if (bool.TryParse(ret.Value, out value))
                {
                    return true;
                }
            }
            return false;
        }

        public bool TryGetDoubleValue(string name, out double value)
        {
            value = 0.0f;
            var ret = FindDataByName(name);
            if (ret != null)
            {
                // Invariant parsing matches the format written by AddData, so "2.5" round-trips on
                // any locale.
                if (double.TryParse(ret.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    return true;
                }
            }
            return false;
        }

        public bool TryGetIntegerValue(string name, out int value)
        {
            value = 0;
            var ret = FindDataByName(name);
            if (ret != null)
            {
                if (int.TryParse(ret.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                {
                    return true;
                }
            }
            return false;
        }

        public bool TryGetEnumValue(string name, Type enumtype, out object value)
        {
            value = null;
            var ret = FindDataByName(name);
            if (ret != null)
            {
                // Returns false on an unrecognised or missing enum name.
                try
                {
                    // Accepts a name, comma-separated flag names or a number; a number outside the
                    // underlying type's range raises OverflowException.
                    value = Enum.Parse(enumtype, ret.Value);
                }
                catch (ArgumentException)
                {
                    return false;
                }
                catch (OverflowException)
                {
                    return false;
                }
                if (value != null)
                {
                    return true;
                }
            }
            return false;
        }

    }
}
