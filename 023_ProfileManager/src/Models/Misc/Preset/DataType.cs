/*
 * Value types; Integer, Enumeration and Boolean are aliases sharing the values of Int, Enum and
 * Bool.
 */
namespace ProfileManager.Models.Misc.Preset
{
    public enum DataType
    {
        String = 0,
        Int = 1,
        Double = 2,
        Bool = 3,
        Enum = 4,
        Integer = Int,
        Enumeration = Enum,
        Boolean = Bool
    }
}
