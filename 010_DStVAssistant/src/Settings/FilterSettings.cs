/*
 * Decides which components are skipped, using switches stored in the settings database.
 * LoadFromDatabase reads each switch by its property name, and SaveToDatabase writes them back
 * under the same keys. ApplyFilter applies the enabled switches to one component. It returns false
 * as soon as any enabled rule matches, and true when no rule matches.
 */
using DStVAssistant.Settings.Database;
using Zenledex.Core.Wrapper;
using System.Collections.Generic;
using System.Linq;

namespace DStVAssistant.Settings
{
    public class FilterSettings : ISettings
    {
        public static FilterSettings Instance { get; private set; } = new FilterSettings();

        public bool FilterAllaRel { get; set; }
        public bool FilterByBOMExclusion { get; set; }
        public bool FilterSheetMetal { get; set; }
        public bool FilterCustomProperty { get; set; }
        public string CustomProperty { get; set; }
        public string CustomPropertyValue { get; set; }
        public bool FilterWeldmentParts { get; set; }

        private FilterSettings()
        {
            LoadFromDatabase();
        }

        public void LoadFromDatabase()
        {
            FilterAllaRel = ReadBoolEntry(nameof(FilterAllaRel));
            FilterByBOMExclusion = ReadBoolEntry(nameof(FilterByBOMExclusion));
            FilterSheetMetal = ReadBoolEntry(nameof(FilterSheetMetal));
            FilterCustomProperty = ReadBoolEntry(nameof(FilterCustomProperty));
            FilterWeldmentParts = ReadBoolEntry(nameof(FilterWeldmentParts));

            // A missing property name or value becomes an empty string, so later Equals calls do
            // not get null.
            CustomProperty = SettingsDatabase.GetSettingsEntry(nameof(CustomProperty)) ?? "";
            CustomPropertyValue = SettingsDatabase.GetSettingsEntry(nameof(CustomPropertyValue)) ?? "";
        }

        public void SaveToDatabase()
        {
            var settings = new Dictionary<string, string>
            {
                {nameof(FilterAllaRel), FilterAllaRel.ToString()},
                {nameof(FilterByBOMExclusion), FilterByBOMExclusion.ToString()},
                {nameof(FilterSheetMetal), FilterSheetMetal.ToString()},
                {nameof(FilterCustomProperty), FilterCustomProperty.ToString()},
                {nameof(FilterWeldmentParts), FilterWeldmentParts.ToString()},
                {nameof(CustomProperty), CustomProperty},
                {nameof(CustomPropertyValue), CustomPropertyValue}
            };
            SettingsDatabase.SetSettingsEntries(settings);
        }

        /// <summary>
        /// A missing entry means off. Stored text must be "True" or "False", as bool.ToString
        /// writes it, or bool.Parse throws.
        /// </summary>
        private static bool ReadBoolEntry(string name)
        {
            var entry = SettingsDatabase.GetSettingsEntry(name);
            return entry != null && bool.Parse(entry);
        }

        /// <summary>
        /// Rules are checked in order, and the first match excludes the component. A component
        /// excluded by one rule is not checked against the others.
        /// </summary>
        public bool ApplyFilter(Component component)
        {
            if (FilterAllaRel && component.GetFeatureByName("KlPart") != null)
            {
                return false;
            }

            if (FilterByBOMExclusion && component.ExcludeFromBoM)
            {
                return false;
            }

            if (FilterSheetMetal && component.GetSheetMetalFeatures().Any())
            {
                return false;
            }

            if (FilterWeldmentParts)
            {
                // A component is excluded if any of its features reports the type name
                // "WeldmentFeature".
                if (component.GetFeatures().Where(feat => feat.GetTypeName().Equals("WeldmentFeature")).Any())
                {
                    return false;
                }
            }

            if (FilterCustomProperty)
            {
                // Exclusion needs both things: the property must exist, and its value must equal
                // CustomPropertyValue exactly (case-sensitive). For example, with CustomProperty
                // "Material" and value "S235", a part whose Material is "S235" is skipped. Parts
                // with "s235" or with no Material property are kept.
                var value = component.GetModelDoc().GetCustomPropertyManager().TryGetStringProperty(CustomProperty, out var propValue);
                if (value)
                {
                    if (propValue.Equals(CustomPropertyValue))
                        return false;
                }
            }

            return true;
        }

    }
}
