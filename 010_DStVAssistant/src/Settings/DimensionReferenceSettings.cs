/*
 * Holds one DimensionReference for each of the front, back, top and bottom views, stored as text
 * in the settings database. Each key is the property's own name taken through nameof, so renaming
 * a property changes its stored key and loses the old value. The private constructor loads the
 * values, so Instance is filled when the class is first used.
 */
using System.Collections.Generic;
using Zenledex.NumericalControl.DSTV.Document;
using DStVAssistant.Settings.Database;

namespace DStVAssistant.Settings
{
    public class DimensionReferenceSettings : ISettings
    {
        public static DimensionReferenceSettings Instance { get; set; } = new DimensionReferenceSettings();

        public DimensionReference FrontViewDimensionReference { get; set; }
        public DimensionReference BackViewDimensionReference { get; set; }
        public DimensionReference TopViewDimensionReference { get; set; }
        public DimensionReference BottomViewDimensionReference { get; set; }

        private DimensionReferenceSettings()
        {
            LoadFromDatabase();
        }

        public void LoadFromDatabase()
        {
            FrontViewDimensionReference = ReadDimensionReferenceEntry(nameof(FrontViewDimensionReference));
            BackViewDimensionReference = ReadDimensionReferenceEntry(nameof(BackViewDimensionReference));
            TopViewDimensionReference = ReadDimensionReferenceEntry(nameof(TopViewDimensionReference));
            BottomViewDimensionReference = ReadDimensionReferenceEntry(nameof(BottomViewDimensionReference));
        }

        public void SaveToDatabase()
        {
            // Enum ToString writes the member name, which ReadDimensionReferenceEntry parses back.
            var settings = new Dictionary<string, string>
            {
                {nameof(FrontViewDimensionReference), FrontViewDimensionReference.ToString()},
                {nameof(BackViewDimensionReference), BackViewDimensionReference.ToString()},
                {nameof(TopViewDimensionReference), TopViewDimensionReference.ToString()},
                {nameof(BottomViewDimensionReference), BottomViewDimensionReference.ToString()}
            };
            SettingsDatabase.SetSettingsEntries(settings);
        }

        private static DimensionReference ReadDimensionReferenceEntry(string name)
        {
            var entry = SettingsDatabase.GetSettingsEntry(name);
            // A missing entry (null) or unparsable text makes TryParse fail, and the view falls
            // back to the enum's default, the member with value 0.
            return System.Enum.TryParse(entry, out DimensionReference result) ? result : default(DimensionReference);
        }
    }
}
