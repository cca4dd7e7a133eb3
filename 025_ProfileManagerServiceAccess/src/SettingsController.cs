using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace ProfileManager.Service.Access
{
    /// <summary>
    /// Reads and writes the named settings the service stores (e.g. Beam_Root_Directory).
    /// </summary>
    public static class SettingsController
    {
        /// <summary>
        /// Returns the stored value, or an empty string when the setting is missing or on any error.
        /// </summary>
        public static async Task<string> GetSettingValue(string name)
        {
            try
            {
                var response = await ServiceConnection.Client.GetAsync("api/settings/" + name);
                if (response.StatusCode == HttpStatusCode.OK)
                    return (await response.Content.ReadAsAsync<Setting>())?.Value ?? "";
                Log.Write("No setting found : " + name, LogLevel.Warning);
            }
            catch (Exception e)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + e.Message, LogLevel.None);
            }
            return "";
        }

        public static void SetSettingValue(string name, string value)
        {
            try
            {
                _ = ServiceConnection.Client.PutAsJsonAsync("api/settings/" + name, new Setting() { Name = name, Value = value }).Result;
            }
            catch (Exception e)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + e.Message, LogLevel.None);
            }
        }
    }
}
