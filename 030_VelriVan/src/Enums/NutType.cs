/*
 * Nut shapes, where Unknown aliases All at value zero.
 */
namespace VelriVan.Enums
{
    public enum NutType
    {
        All,
        Hexagon,
        Special,
        Unknown = All
    }
}
