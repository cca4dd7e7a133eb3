/*
 * Edits the filter options as a detached copy of the shared FilterSettings instance. The
 * constructor takes a snapshot of every field, and bindings change only the local properties.
 * SaveToDatabase copies them all back and persists them. Until SaveToDatabase runs, the shared
 * settings stay as loaded, so dropping the view model discards the edits.
 */
namespace DStVAssistant.Settings.ViewModels
{
    public class FilterSettingsViewModel : ISubMenuViewModel
    {
        public bool FilterAllaRel
        {
            get;
            set;
        }

        public bool FilterByBOMExclusion
        {
            get;
            set;
        }

        public bool FilterSheetMetal
        {
            get;
            set;
        }

        public bool FilterCustomProperty
        {
            get;
            set;
        }

        /// <summary>
        /// Paired with CustomPropertyValue; both strings pass through load and save unchanged.
        /// </summary>
        public string CustomProperty
        {
            get;
            set;
        }

        public string CustomPropertyValue
        {
            get;
            set;
        }

        public bool FilterWeldmentParts
        {
            get;
            set;
        }

        public FilterSettingsViewModel()
        {
            FilterAllaRel = FilterSettings.Instance.FilterAllaRel;
            FilterByBOMExclusion = FilterSettings.Instance.FilterByBOMExclusion;
            FilterSheetMetal = FilterSettings.Instance.FilterSheetMetal;
            FilterCustomProperty = FilterSettings.Instance.FilterCustomProperty;
            CustomProperty = FilterSettings.Instance.CustomProperty;
            CustomPropertyValue = FilterSettings.Instance.CustomPropertyValue;
            FilterWeldmentParts = FilterSettings.Instance.FilterWeldmentParts;
        }

        /// <summary>
        /// All seven values are written to the shared instance before its SaveToDatabase call, so
        /// what is persisted matches what the view shows. A property added here must also be added
        /// to the constructor and to this copy-back.
        /// </summary>
        public void SaveToDatabase()
        {
            FilterSettings.Instance.FilterAllaRel = FilterAllaRel;
            FilterSettings.Instance.FilterByBOMExclusion = FilterByBOMExclusion;
            FilterSettings.Instance.FilterSheetMetal = FilterSheetMetal;
            FilterSettings.Instance.FilterCustomProperty = FilterCustomProperty;
            FilterSettings.Instance.CustomProperty = CustomProperty;
            FilterSettings.Instance.CustomPropertyValue = CustomPropertyValue;
            FilterSettings.Instance.FilterWeldmentParts = FilterWeldmentParts;
            FilterSettings.Instance.SaveToDatabase();
        }
    }
}
