/*
 * Screw end shapes; Unknown aliases Unspecified at value zero.
 */
namespace VelriVan.Enums
{
    public enum ScrewEnd
    {
        Unspecified,
        Chamfer,
        LongDogPoint,
        CupPoint,
        TruncatedConePoint,
        Unknown = Unspecified
    }
}
