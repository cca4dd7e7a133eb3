/*
 * Checks that settings objects marked with Preset become stored presets, and that those presets
 * can be listed, updated, dumped to XML, deleted, read back and written onto a new object. The
 * checks cover a string, an int, a double field, a bool and an enum. Every call goes through the
 * static PresetController, so stored presets are shared state. Separate tests check that an enum
 * value naming no member is refused by TemplateBuilder and is ignored when a preset is written to
 * an object.
 */
using ProfileManager.Models.Misc;
using ProfileManager.Service.Access.Helper;
using ProfileManager.Service.Access.Misc.Preset;
using System.IO;
using System.Linq;
using Xunit;

namespace ProfileManager.Tests
{
    public enum Finish { Raw, Galvanized }

    public class JointSettings
    {
        /// <summary>
        /// The round-trip test looks the preset up by this default "M16".
        /// </summary>
        [Preset] public string Bolt { get; set; } = "M16";
        [Preset] public int Rows { get; set; } = 2;
        /// <summary>
        /// A field rather than a property; the round trip still expects 2.5 back, so fields are
        /// covered too.
        /// </summary>
        [Preset] public double Gap;
        [Preset] public bool Washer { get; set; }
        [Preset] public Finish Finish { get; set; }
    }

    [Collection("service")]
    public class PresetTests
    {
        [Fact]
        public void PresetsAreAddedListedUpdatedDumpedAndReadBack()
        {
            var settings = new JointSettings { Rows = 3, Gap = 2.5, Washer = true, Finish = Finish.Galvanized };
            Assert.True(PresetController.AddPreset(new PresetBuilder("Standard", settings).GetPreset()));
            // A second preset with the same type and name is refused.
            Assert.False(PresetController.AddPreset(new PresetBuilder("Standard", settings).GetPreset()));
            Assert.Contains("JointSettings", PresetIdentifierController.GetTypeNames());
            Assert.Equal(new[] { "Standard" }, PresetController.GetPresetNamesByType("JointSettings"));

            var stored = PresetController.GetPresetByTypeAndName("JointSettings", "Standard").Result;
            // The value is stored as text; after update, dump and reload it must come back as 4
            // instead of the 3 it was added with.
            stored.PresetDatas.First(PD => PD.Data.Name == "Rows").Value = "4";
            PresetController.UpdatePreset(stored).Wait();

            var file = Path.Combine(ServiceFixture.TempDir(), "presets.xml");
            PresetController.CreateDump(file).Wait();
            // Once everything is deleted and shown to be gone, the presets read next can only come
            // from the dump file.
            PresetController.DeleteAllPreset().Wait();
            Assert.Empty(PresetController.GetPresetsByType("JointSettings"));
            PresetController.ReadDump(file).Wait();

            var loaded = new JointSettings();
            // Single fails unless exactly one JointSettings preset has Bolt "M16".
            PresetBuilder.WritePresetToObject(loaded, PresetController.GetPresetsByTypeAndDataValue("JointSettings", "Bolt", "M16").Single());
            Assert.Equal((4, 2.5, true, Finish.Galvanized), (loaded.Rows, loaded.Gap, loaded.Washer, loaded.Finish));
        }

        [Fact]
        public void TemplateEnumValueThatNamesNoMemberIsNotRead()
        {
            var builder = new TemplateBuilder("Standard", "JointSettings");
            builder.AddData("Finish", "Painted");
            Assert.False(builder.TryGetEnumValue("Finish", typeof(Finish), out _));
        }

        [Theory]
        [InlineData("Painted")]
        [InlineData("")]
        public void PresetEnumValueThatNamesNoMemberLeavesTheMemberUnchanged(string stored)
        {
            var builder = new PresetBuilder("Standard", "JointSettings");
            builder.AddData("Finish", stored);
            // Starting from Galvanized instead of the default Raw shows that the member was left
            // alone, not reset.
            var loaded = new JointSettings { Finish = Finish.Galvanized };
            PresetBuilder.WritePresetToObject(loaded, builder);
            Assert.Equal(Finish.Galvanized, loaded.Finish);
        }
    }
}
