/*
 * Lazily streams the preset type names known to the service. The request is sent when enumeration
 * starts, names are yielded one by one as they are read, and a failed request is logged and gives
 * an empty sequence.
 */
using ProfileManager.Models.Misc.Preset;
using ProfileManager.Service.Access.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace ProfileManager.Service.Access.Misc.Preset
{
    /// <summary>
    /// Access to PresetIdentifierController
    /// </summary>
    public static class PresetIdentifierController
    {
        /// <summary>
        /// Gets all preset Type names
        /// </summary>
        public static System.Collections.Generic.IEnumerable<string> GetTypeNames()
        {
            Stream PresetStream = null;
            try
            {
                // .Result blocks on the request inside the iterator, on whichever thread
                // enumerates it.
                PresetStream = ServiceConnection.Client.GetStreamAsync("api/misc/preset/presetidentifier/GetPresetIdentifierTypes").Result;
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message, LogLevel.None);
                Log.Write("Expection Stack Trace : " + ex.StackTrace, LogLevel.None);
            }
            if (PresetStream != null)
            {
                foreach (var item in YieldDeserialize.Deserialize<string>(PresetStream))
                {
                    yield return item;
                }
            }
        }
    }
}
