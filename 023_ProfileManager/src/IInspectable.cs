/*
 * Contract for items that supply an image path and their dimensions, both as a dictionary and as
 * an ordered list of key-value pairs.
 */
using System.Collections.Generic;

namespace ProfileManager
{
    public interface IInspectable
    {
        string GetImagePath();
        Dictionary<string, string> GetDimensions();
        List<KeyValuePair<string, string>> Dimensions { get; }
    }
}
