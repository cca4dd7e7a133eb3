/*
 * Two geometry kinds, Line and Arc, pinned to 0 and 1 so reordering the members cannot change
 * their numbers.
 */
namespace ProfileManager.Models.CustomJoints
{
    public enum AbstractGeoType
    {
        Line = 0,
        Arc = 1,
    }
}
