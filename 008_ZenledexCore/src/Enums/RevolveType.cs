/*
 * Revolve directions; BlindFromStart and BlindFromEnd alias OneDirection and TwoDirection.
 */
namespace Zenledex.Core.Enums
{
    public enum RevolveType
    {
        OneDirection,
        MidPlane,
        TwoDirection,
        BlindFromStart = OneDirection,
        BlindFromEnd = TwoDirection,
    }
}
