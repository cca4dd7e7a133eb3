/*
 * Profile dimension kinds, numbered 0 to 2 in declaration order.
 */
namespace ProfileManager.Models.Profile
{
    public enum DimensionType
    {
        Parameter,

        Property,

        UserProperty
    }
}
