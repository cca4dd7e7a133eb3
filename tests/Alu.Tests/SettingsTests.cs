/*
 * Checks settings persistence. Values set on settings built from a fresh file load back with the
 * same string form, and a key left unset (BomTemplateFolder) stays null. Separately, any single
 * invalid value in the input dictionary leaves that key at the value a new Settings gives.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Zenledex.Alu;
using Zenledex.Types.Settings;
using Xunit;

namespace Alu.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SavedSettingsLoadBack()
        {
            using var temp = new TempFolder();
            var file = new SettingsFile(new FileInfo(temp.FilePath("settings.cfg")));
            // The settings file does not exist yet at this first Load, so the values start from
            // whatever the factory builds from that empty input.
            var settings = new AluSettingsFactory(file.Load()).GetAluSettings();
            settings.UpDir = UpDir.Z;
            settings.BeamPreviewColor = Color.FromArgb(255, 128, 0);
            settings.CutPreviewTransparency = 0.25;
            settings.PartPosNoOffset = 100;
            settings.RemoteConnectionsFolder = temp.Dir;
            settings.AlwaysShareNewJoints = false;
            settings.Language = Language.German;

            file.Save(settings);
            var loaded = new AluSettingsFactory(file.Load()).GetAluSettings();

            // Comparing the ToStringDictionary forms compares every key as text, including the
            // colour and the enum values.
            Assert.Equal(settings.ToStringDictionary(), loaded.ToStringDictionary());
            Assert.Null(loaded.BomTemplateFolder);
        }

        [Theory]
        [InlineData("CutPreviewTransparency", "1.5")]
        [InlineData("BeamPreviewColor", "#FFF")]
        [InlineData("PartPosNoOffset", "-3")]
        [InlineData("UpDir", "W")]
        [InlineData("InsertVirtualBeams", "yes")]
        public void InvalidValuesKeepTheDefault(string key, string value)
        {
            // Each case passes a value the test expects to be rejected (1.5 transparency, a
            // three-digit colour, a negative offset, an unknown direction, "yes" for a flag), so
            // the loaded text must match the default for that key.
            var defaults = new Settings().ToStringDictionary();
            var loaded = new AluSettingsFactory(new Dictionary<string, string> { [key] = value }).GetAluSettings();
            Assert.Equal(defaults[key], loaded.ToStringDictionary()[key]);
        }
    }
}
