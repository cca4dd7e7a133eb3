/*
 * Value kinds an element can have, from nested lists and property lists to scalars.
 */
namespace VelriVan.Enums
{
    internal enum ElementType
    {
        PList,
        Double,
        Symbol,
        String,
        Integer,
        List,
        Bool
    }
}
