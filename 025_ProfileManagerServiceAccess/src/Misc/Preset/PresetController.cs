/*
 * Wraps the service's preset endpoints over the shared ServiceConnection client, building each
 * route by appending arguments to a fixed path. List queries are lazy iterators that open a
 * response stream and yield items one at a time through YieldDeserialize. Single reads, adds,
 * updates and deletes send one request each. Failures are logged and turned into empty sequences,
 * null or false, except in the dump methods, which have no catch.
 */
using ProfileManager.Models.Misc.Preset;
using ProfileManager.Service.Access.Helper;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.IO;

namespace ProfileManager.Service.Access.Misc.Preset
{
    /// <summary>
    /// Access to PresetController
    /// </summary>
    public static class PresetController
    {
        /// <summary>
        /// Gets all preset names by type
        /// </summary>
        public static System.Collections.Generic.IEnumerable<string> GetPresetNamesByType(string Type)
        {
            // Set when the request throws; together with the null check it keeps a failed request
            // from reaching the deserializer.
            bool fail = false;
            Stream PresetStream = null;
            try
            {
                // Nothing here runs until the caller starts enumerating, so the request happens on
                // the first MoveNext, not at the call. Type is appended unencoded, so a value
                // containing '/' adds path segments.
                PresetStream = ServiceConnection.Client.GetStreamAsync("api/misc/preset/Preset/GetPresetNamesByType/" + Type).Result;
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message, LogLevel.None);
                Log.Write("Expection Stack Trace : " + ex.StackTrace, LogLevel.None);
                fail = true;
            }
            if (PresetStream != null && fail == false)
            {
                // Items are yielded as they are read, so a long list is not held in memory. The
                // stream is released when enumeration ends or the caller stops early.
                foreach (var item in YieldDeserialize.Deserialize<string>(PresetStream))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Gets a full preset filtered by name and type
        /// </summary>
        public static async Task<Models.Misc.Preset.Preset> GetPresetByTypeAndName(string Type, string name)
        {
            try
            {
                // .Result blocks the calling thread for the request; only the body read is
                // awaited.
                var response = ServiceConnection.Client.GetAsync("api/misc/preset/preset/GetPresetByTypeAndName/" + Type + "/" + name).Result;
                switch (response.StatusCode)
                {
                    case System.Net.HttpStatusCode.OK: return await response.Content.ReadAsAsync<Models.Misc.Preset.Preset>();
                    case System.Net.HttpStatusCode.NotFound:
                    // NotFound and every other non-OK status log a warning and return null, the
                    // same result an exception gives.
                    default: Log.Write("No facades found", LogLevel.Warning); return null;
                }
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message, LogLevel.None);
                Log.Write("Expection Stack Trace : " + ex.StackTrace, LogLevel.None);
            }

            return null;
        }

        /// <summary>
        /// Gets full presets filtered byt type and data value
        /// </summary>
        public static System.Collections.Generic.IEnumerable<Models.Misc.Preset.Preset> GetPresetsByTypeAndDataValue(string Type, string dataName, string value)
        {
            Stream PresetStream = null;
            try
            {
                // The three arguments become consecutive path segments; for example ("Window",
                // "Width", "800") requests .../GetPresetsByTypeAndDataValue/Window/Width/800.
                PresetStream = ServiceConnection.Client.GetStreamAsync("api/misc/preset/preset/GetPresetsByTypeAndDataValue/" + Type+"/"+ dataName + "/" + value).Result;
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message, LogLevel.None);
                Log.Write("Expection Stack Trace : " + ex.StackTrace, LogLevel.None);
            }
            // Without a stream the sequence is simply empty, and the caller sees no error beyond
            // the log.
            if (PresetStream != null)            
            {
                foreach (var item in YieldDeserialize.Deserialize<Models.Misc.Preset.Preset>(PresetStream))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Gets full presets filtered by type
        /// </summary>
        public static IEnumerable<Models.Misc.Preset.Preset> GetPresetsByType(string type)
        {
            Stream PresetStream = null;
            try
            {
                PresetStream = ServiceConnection.Client.GetStreamAsync("api/misc/preset/Preset/GetPresetsByType/" + type).Result;
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message, LogLevel.None);
                Log.Write("Expection Stack Trace : " + ex.StackTrace, LogLevel.None);
            }
            if (PresetStream != null)
            {
                foreach (var item in YieldDeserialize.Deserialize<Models.Misc.Preset.Preset>(PresetStream))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Adds a Preset
        /// </summary>
        public static bool AddPreset(Models.Misc.Preset.Preset preset)
        {
            try
            {
                var response = ServiceConnection.Client.PostAsJsonAsync("api/misc/preset/preset/", preset).Result;
                // Only 200 counts as success; any other status, including other 2xx codes such as
                // 201, returns false without logging.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message, LogLevel.None);
                Log.Write("Expection Stack Trace : " + ex.StackTrace, LogLevel.None);
            }

            return false;
        }

        /// <summary>
        /// Creates a physical dump.
        /// attention: same file existing => override
        /// </summary>
        public static async Task CreateDump(string filepath)
        {
            // The three replacements turn the file path into a single route segment, so
            // "C:\dumps\a.json" becomes "C%25A%25Fdumps%25Fa.json". Forward and back slashes map
            // to the same token.
            filepath = filepath.Replace(":", "%25A");
            filepath = filepath.Replace("/", "%25F");
            filepath = filepath.Replace("\\", "%25F");
            // There is no await, so the method runs synchronously and returns a completed task.
            // The response is ignored, and a failed request surfaces as a faulted task because
            // nothing catches it.
            var test = ServiceConnection.Client.GetAsync("api/misc/preset/preset/CreateDump/" + filepath).Result;
        }

        /// <summary>
        /// Creates a physical dump.
        /// attention: same file existing => override
        /// </summary>
        public static async Task CreateDumpOfType(string type, string filepath)
        {
            // Same encoding as CreateDump; type is added unencoded as its own segment before the
            // path.
            filepath = filepath.Replace(":", "%25A");
            filepath = filepath.Replace("/", "%25F");
            filepath = filepath.Replace("\\", "%25F");
            var test = ServiceConnection.Client.GetAsync("api/misc/preset/preset/CreateDumpOfType/" + type + "/" + filepath).Result;
        }

        /// <summary>
        /// Reads and inserts elements from physical dump.
        /// </summary>
        public static async Task ReadDump(string filepath)
        {
            filepath = filepath.Replace(":", "%25A");
            filepath = filepath.Replace("/", "%25F");
            filepath = filepath.Replace("\\", "%25F");
            // Same encoding as CreateDump, and the same synchronous, uncaught behaviour.
            var test = ServiceConnection.Client.GetAsync("api/misc/preset/preset/ReadDump/" + filepath).Result;
        }

        /// <summary>
        /// Updates a Preset.
        /// </summary>
        public static async Task UpdatePreset(Models.Misc.Preset.Preset preset)
        {
            try
            {
                // The status code is not checked, so a rejected update looks the same as a
                // successful one; only thrown exceptions are logged. A null ID formats as an empty
                // segment.
                var response = await ServiceConnection.Client.PutAsJsonAsync(string.Format("api/misc/preset/preset/PutPreset/{0}", preset.ID), preset);
            }            
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message, LogLevel.None);
                Log.Write("Expection Stack Trace : " + ex.StackTrace, LogLevel.None);
            }
        }

        /// <summary>
        /// Asynchrone methode to delete a single presets
        /// </summary>
        public static async Task DeletePreset(int id)
        {
            try
            {
                // As with the update, the response is discarded and only exceptions are logged.
                var response = await ServiceConnection.Client.DeleteAsync(string.Format("api/misc/preset/preset/DeletePreset/{0}", id));
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message, LogLevel.None);
                Log.Write("Expection Stack Trace : " + ex.StackTrace, LogLevel.None);
            }
        }

        /// <summary>
        /// Asynchrone methode to delete all presets
        /// </summary>
        public static async Task DeleteAllPreset()
        {
            try
            {
                // Deletion of every preset is requested with GET, not DELETE.
                var response = await ServiceConnection.Client.GetAsync("api/misc/preset/preset/DeleteAllPreset");
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message, LogLevel.None);
                Log.Write("Expection Stack Trace : " + ex.StackTrace, LogLevel.None);
            }
        }

        /// <summary>
        /// Asynchrone methode to delete a single presets
        /// </summary>
        public static async Task DeletePreset(Models.Misc.Preset.Preset preset)
        {
            // ID.Value throws InvalidOperationException for a preset without an ID, before any
            // request is sent. Because this happens inside an async method, the caller sees a
            // faulted task.
            await DeletePreset(preset.ID.Value);
        }
    }
}
