/*
 * Tests preset model code directly, with no service: how text maps to a DataType and how Preset
 * XML is parsed.
 */
using ProfileManager.Models.Misc.Preset;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace ProfileManager.Tests
{
    public class ModelTests
    {
        [Theory]
        [InlineData("Integer", DataType.Int)]
        [InlineData("Bool", DataType.Bool)]
        [InlineData("Enum", DataType.Enum)]
        [InlineData("unknown", DataType.String)]
        public void DataTypeTextMapsBackToType(string text, DataType expected)
        {
            // Text with no match falls back to DataType.String.
            Assert.Equal(expected, EnumStringConverter_DataType.GetTypeByString(text));
            // A round trip through the local display text must give back the same type.
            Assert.Equal(expected, EnumStringConverter_DataType.GetTypeByString(EnumStringConverter_DataType.GetLocalString(expected)));
        }

        [Theory]
        [InlineData("<Other />", false)]
        [InlineData("<Preset><Name>A</Name><PresetIdentifier><TypeName>T</TypeName></PresetIdentifier><PresetDatas><PresetData><Value>1</Value><Data><Name>N</Name><Type>Integer</Type></Data></PresetData><Bad /></PresetDatas></Preset>", true)]
        public void PresetXmlParsesOnlyPresets(string xml, bool parsed)
        {
            // Only a Preset root parses; TryParse returns false for any other element.
            Assert.Equal(parsed, Preset.TryParse(XElement.Parse(xml), out var preset));
            // The Bad element is skipped, leaving one data entry whose "Integer" type reads as
            // Int.
            if (parsed)
                Assert.Equal(("T", 1, DataType.Int), (preset.PresetIdentifier.TypeName, preset.PresetDatas.Count, preset.PresetDatas.First().Data.Type));
        }
    }
}
