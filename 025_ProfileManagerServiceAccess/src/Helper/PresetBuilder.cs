/*
 * Turns objects into flat lists of named, typed string values and back, using reflection over
 * public properties and fields marked with PresetAttribute. A builder owns one Preset and appends
 * to its PresetDatas list. The object constructor walks the object through WriteDataRecursive,
 * which hands each supported value to the typed AddData overloads. The static WritePresetToObject
 * walks a target object through LoadValuesRecursiv and reads each value back through the TryGet
 * methods. Nested class members are flattened by prefixing their names with the member chain, so
 * writing and reading must walk the same type shape for names to match, and numbers are stored in
 * invariant culture so round trips do not depend on the machine's locale.
 */
using ProfileManager.Models.Misc;
using ProfileManager.Models.Misc.Preset;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace ProfileManager.Service.Access.Helper
{
    /// <summary>
    /// PresetBuilder is a helper class to create and read Preset.
    /// </summary>
    public class PresetBuilder
    {
        /// <summary>
        /// The preset being built or read; every AddData appends to its PresetDatas and every
        /// lookup searches it, so that list must be non-null. Both building constructors create the
        /// list; the wrapping constructor takes it as given.
        /// </summary>
        private Models.Misc.Preset.Preset Preset;

        /// <summary>
        /// Innitialisies a new PresetBuilder
        /// </summary>
        public PresetBuilder(string name, string type)
        {
            // The preset starts with no data; values are added later through the public AddData
            // overloads.
            Preset = new Models.Misc.Preset.Preset()
            {
                Name = name,
                PresetIdentifier = new PresetIdentifier() { TypeName = type },
                PresetDatas = new List<PresetData>()
            };
        }

        public PresetBuilder(string name, object obj, string type = "")
        {
            // An empty or null type falls back to the runtime type's short name, so obj must be
            // non-null in that case; a given type is used as is, and a null obj then simply yields
            // an empty preset.
            type = string.IsNullOrEmpty(type) ? obj.GetType().Name : type;
            Preset = new Models.Misc.Preset.Preset()
            {
                Name = name,
                PresetIdentifier = new PresetIdentifier() { TypeName = type },
                PresetDatas = new List<PresetData>()
            };
            // Fills the preset immediately, so the returned builder already holds every marked
            // value of obj.
            WriteDataRecursive(obj);
        }

        /// <summary>
        /// Visits public properties first and then public fields, adding one entry per
        /// PresetAttribute found on a member. String, double, bool, int and enum values are stored
        /// directly; other class-typed members are descended into with their name appended to the
        /// prefix, and other value types are skipped.
        /// </summary>
        private void WriteDataRecursive(object obj, string prefix = "")
        {
            // Reached for a null root or a null nested member, which then contributes no entries.
            if (obj == null)
            {

                return;
            }
            foreach (var propinfo in obj.GetType().GetProperties())
            {
                foreach (var attr in propinfo.GetCustomAttributes(true))
                {
                    // Each attribute is tested separately, so a member without a PresetAttribute
                    // is never read.
                    if (attr is PresetAttribute)
                    {
                        var value = propinfo.GetValue(obj);
                        // Matching is on the runtime value, so a null value matches none of the
                        // typed cases: a null string goes to default, recurses into null and
                        // writes no entry.
                        switch (value)
                        {
                            // continue moves on to the next attribute of the same member, not to
                            // the next member.
                            case string x: AddData(propinfo.Name, x , prefix); continue;
                            case double y: AddData(propinfo.Name, y, prefix);continue;
                            case bool z: AddData(propinfo.Name, z, prefix); continue;
                            case int f: AddData(propinfo.Name, f, prefix); continue;
                            case Enum e: AddData(propinfo.Name, e, prefix); continue;
                            default:
                                {
                                    // Example: a marked class property Window whose object has a
                                    // marked int Width of 800 produces the entry "WindowWidth" =
                                    // "800", with no separator between the parts.
                                    if (propinfo.PropertyType.IsClass)
                                    {
                                        WriteDataRecursive(propinfo.GetValue(obj), prefix + propinfo.Name);
                                    }
                                    break;
                                }
                        }
                    }
                }
            }
            // Fields are handled with the same rules as properties, and their entries are appended
            // after the property entries.
            foreach (var fieldinfo in obj.GetType().GetFields())
            {
                foreach (var attr in fieldinfo.GetCustomAttributes(true))
                {
                    if (attr is PresetAttribute)
                    {                        
                        var value = fieldinfo.GetValue(obj);
                        switch (value)
                        {
                            case string x: AddData(fieldinfo.Name, x, prefix); continue;
                            case double y: AddData(fieldinfo.Name, y, prefix); continue;
                            case bool z: AddData(fieldinfo.Name, z, prefix); continue;
                            case int f: AddData(fieldinfo.Name, f, prefix); continue;
                            case Enum e: AddData(fieldinfo.Name, e, prefix); continue;
                            default:
                                {
                                    if (fieldinfo.FieldType.IsClass)
                                    {
                                        WriteDataRecursive(fieldinfo.GetValue(obj), prefix + fieldinfo.Name);
                                    }
                                    break;
                                }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies stored values into obj's marked members. Members with no matching entry, or whose
        /// text fails to parse, keep their current value.
        /// </summary>
        public static void WritePresetToObject(object obj, PresetBuilder presetBuilder)
        {           
            LoadValuesRecursiv(obj, presetBuilder, "");            
        }

        /// <summary>
        /// Wraps the preset in a builder that holds the same instance, then loads it the same way.
        /// </summary>
        public static void WritePresetToObject(object obj, Models.Misc.Preset.Preset preset)
        {
            var presetBuilder = new PresetBuilder(preset);
            WritePresetToObject(obj, presetBuilder);
        }

        /// <summary>
        /// The parser is chosen by the member's declared type, not by the stored DataType, and
        /// names are built with the same prefix rule as WriteDataRecursive. String is tested before
        /// IsClass, so a string member is assigned rather than descended into.
        /// </summary>
        static void LoadValuesRecursiv(object obj, PresetBuilder presetBuilder, string prefix = "")
        {
            if (obj == null)
            {
                return;
            }
            foreach (var propinfo in obj.GetType().GetProperties())
            {
                foreach (var attr in propinfo.GetCustomAttributes(true))
                {
                    if (attr is PresetAttribute)
                    {
                        var type = propinfo.PropertyType;
                        if (type == typeof(string))
                        {
                            if (presetBuilder.TryGetStringValue(prefix + propinfo.Name, out string Value))
                            {
                                propinfo.SetValue(obj, Value);
                            }
                        }
                        else if (type == typeof(double))
                        {
                            if (presetBuilder.TryGetDoubleValue(prefix + propinfo.Name, out double Value))
                            {
                                propinfo.SetValue(obj, Value);
                            }
                        }
                        else if (type == typeof(bool))
                        {
                            if (presetBuilder.TryGetBoolValue(prefix + propinfo.Name, out bool Value))
                            {
                                propinfo.SetValue(obj, Value);
                            }
                        }
                        else if (type == typeof(int))
                        {
                            if (presetBuilder.TryGetIntegerValue(prefix + propinfo.Name, out int Value))
                            {
                                propinfo.SetValue(obj, Value);
                            }
                        }
                        else if (type.IsEnum)
                        {
                            // Enum members are parsed against the member's own enum type, which
                            // TryGetEnumValue needs because the stored text carries no type.
                            if (presetBuilder.TryGetEnumValue(prefix + propinfo.Name, type, out object Value))
                            {
                                propinfo.SetValue(obj, Value);
                            }
                        }
                        else if (type.IsClass)
                        {
                            // Recurses into the member's current instance; a null nested object is
                            // not created, so its stored values are skipped without notice.
                            LoadValuesRecursiv(propinfo.GetValue(obj), presetBuilder, prefix + propinfo.Name);
                        }
                    }
                }
            }
            // Fields are loaded after properties, with the same type checks.
            foreach (var fieldinfo in obj.GetType().GetFields())
            {
                foreach (var attr in fieldinfo.GetCustomAttributes(true))
                {
                    if (attr is PresetAttribute)
                    {
                        var type = fieldinfo.FieldType;
                        if (type == typeof(string))
                        {
                            if (presetBuilder.TryGetStringValue(prefix + fieldinfo.Name, out string Value))
                            {
                                fieldinfo.SetValue(obj, Value);
                            }
                        }
                        else if (type == typeof(double))
                        {
                            if (presetBuilder.TryGetDoubleValue(prefix + fieldinfo.Name, out double Value))
                            {
                                fieldinfo.SetValue(obj, Value);
                            }
                        }
                        else if (type == typeof(bool))
                        {
                            if (presetBuilder.TryGetBoolValue(prefix + fieldinfo.Name, out bool Value))
                            {
                                fieldinfo.SetValue(obj, Value);
                            }
                        }
                        else if (type == typeof(int))
                        {
                            if (presetBuilder.TryGetIntegerValue(prefix + fieldinfo.Name, out int Value))
                            {
                                fieldinfo.SetValue(obj, Value);
                            }
                        }
                        else if (type.IsEnum)
                        {
                            if (presetBuilder.TryGetEnumValue(prefix + fieldinfo.Name, type, out object Value))
                            {
                                fieldinfo.SetValue(obj, Value);
                            }
                        }
                        else if (type.IsClass)
                        {
                            LoadValuesRecursiv(fieldinfo.GetValue(obj), presetBuilder, prefix + fieldinfo.Name);
                        }
                    }
                }
            }            
        }

        /// <summary>
        /// Wraps an existing preset without creating a new one, so later AddData calls change that
        /// preset.
        /// </summary>
        public PresetBuilder(Models.Misc.Preset.Preset preset)
        {
            Preset = preset;
        }

        /// <summary>
        /// Retrieves a build preset
        /// </summary>
        public Models.Misc.Preset.Preset GetPreset()
        {
            return Preset;
        }

        /// <summary>
        /// Stores the value as text with its type tag. An empty or null prefix leaves the name
        /// unchanged; otherwise the prefix is prepended directly.
        /// </summary>
        private void AddData(string name, string value, DataType type, string prefix = "")
        {
            Preset.PresetDatas.Add(new PresetData()
            {
                Value = value,
                Data = new Data() { Name = string.IsNullOrEmpty(prefix) ? name : prefix + name, Type = type }
            });
        }

        /// <summary>
        /// These overloads fix the text format: bool gives "True" or "False", int and double use
        /// invariant culture (1.5 becomes "1.5" even where the locale writes a comma), and an enum
        /// stores its ToString text.
        /// </summary>
        public void AddData(string name, string value, string prefix = "") => AddData(name, value, DataType.String, prefix);
        public void AddData(string name, bool value, string prefix = "") => AddData(name, value.ToString(CultureInfo.InvariantCulture), DataType.Bool, prefix);
        public void AddData(string name, int value, string prefix = "") => AddData(name, value.ToString(CultureInfo.InvariantCulture), DataType.Integer, prefix);
        public void AddData(string name, double value, string prefix = "") => AddData(name, value.ToString(CultureInfo.InvariantCulture), DataType.Double, prefix);
        public void AddData(string name, Enum value, string prefix = "") => AddData(name, value.ToString(), DataType.Enumeration, prefix);

        /// <summary>
        /// Returns the first entry whose name matches exactly and case-sensitively, or null; later
        /// entries with the same name are never found.
        /// </summary>
        private PresetData FindDataByName(string name)
        {
            return Preset.PresetDatas.Where(P => P.Data.Name == name).FirstOrDefault();
        }

        /// <summary>
        /// value is an empty string when the name is missing; a stored null text is returned as
        /// null together with true.
        /// </summary>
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

        /// <summary>
        /// Returns false both for a missing name and for text bool.TryParse rejects. The comparison
        /// ignores case, so "true" and "True" both parse.
        /// </summary>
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

        /// <summary>
        /// Parses with invariant culture to match AddData's double format; on failure value is 0.
        /// </summary>
        public bool TryGetDoubleValue(string name, out double value)
        {
            value = 0.0f;
            var ret = FindDataByName(name);
            if (ret != null)
            {
                // NumberStyles.Float accepts a sign, a decimal point and an exponent but no
                // thousands separator, so "1,5" fails.
                if (double.TryParse(ret.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The Integer style allows surrounding whitespace and a leading sign; text outside the int
        /// range fails and leaves 0.
        /// </summary>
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

        /// <summary>
        /// Enum.Parse accepts a stored name, a comma-separated list of flag names, or a numeric
        /// string, and matches names case-sensitively.
        /// </summary>
        public bool TryGetEnumValue(string name, Type enumtype, out object value)
        {
            value = null;
            var ret = FindDataByName(name);
            if (ret != null)
            {
                // Returns false on an unrecognised or missing enum name.
                try
                {
                    value = Enum.Parse(enumtype, ret.Value);
                }
                catch (ArgumentException)
                {
                    return false;
                }
                catch (OverflowException)
                {
                    // Raised for a numeric string outside the range of the enum's underlying type.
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
