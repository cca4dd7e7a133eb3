/*
 * Distinguishes the four document kinds; Connection is the default zero value.
 */
namespace VelriVan.Enums
{
    public enum DocumentType
    {
        Connection,
        Screw,
        Washer,
        Nut
    }
}
