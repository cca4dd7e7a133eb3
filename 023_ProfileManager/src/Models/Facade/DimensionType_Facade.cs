/*
 * Facade dimension kinds, numbered 0 to 3 in declaration order.
 */
namespace ProfileManager.Models.Facade
{
    public enum DimensionType_Facade
    {
        Basic,

        Equation,

        String,

        None
    }
}
