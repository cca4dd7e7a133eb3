/*
 * Value types; Integer and Enumeration alias Int and Enum, with no Boolean alias.
 */
namespace ProfileManager.Models.Misc.Template {
    public enum DataType {
        String = 0,
        Int = 1,
        Double = 2,
        Bool = 3,
        Enum = 4,
        Integer = Int,
        Enumeration = Enum
    }
}
