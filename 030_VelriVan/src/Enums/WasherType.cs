/*
 * Washer shapes, where Undefined aliases All at value zero.
 */
namespace VelriVan.Enums
{
    public enum WasherType
    {
        All,
        Parallel,
        Ring,
        Taper,
        Special,
        Undefined = All
    }
}
