/*
 * Declares settings that can be flattened into string key-value pairs.
 */
using System.Collections.Generic;

namespace Zenledex.Types.Settings
{
    public interface ISettings
    {
        Dictionary<string, string> ToStringDictionary();
    }
}
