/*
 * Edge-sheet dimension kinds, written to JSON as member names rather than numbers.
 */
using System.Text.Json.Serialization;

namespace ProfileManager.Models.EdgeSheet
{
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum DimensionType_EdgeSheet
    {
        Basic,

        Equation,

        String,

        None,

        Default,

        x
    }
}
