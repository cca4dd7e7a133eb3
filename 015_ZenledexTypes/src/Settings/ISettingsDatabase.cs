/*
 * Declares storage that saves settings and loads them back as string pairs.
 */
using System.Collections.Generic;

namespace Zenledex.Types.Settings
{
    public interface ISettingsDatabase
    {
        void Save(ISettings settings);
        Dictionary<string, string> Load();
    }
}
