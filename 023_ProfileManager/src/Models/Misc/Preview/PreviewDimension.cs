/*
 * Declares an empty preview class that holds no data or behavior.
 */
namespace ProfileManager.Models.Misc.Preview
{
    public class PreviewDimension
    {
    }
}
