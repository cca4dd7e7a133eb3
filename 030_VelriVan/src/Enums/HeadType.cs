/*
 * Screw head shapes, where Unknown aliases All at value zero.
 */
namespace VelriVan.Enums
{
    public enum HeadType
    {
        All,
        Hexagon,
        Cylinder,
        Countersunk,
        Special,
        HexFlange,
        Unknown = All
    }
}
