/*
 * Wraps the bracing endpoints of a remote service as static calls that build relative paths under
 * api/Bracing/Bracing/ and send them through the shared ServiceConnection.Client. Every method
 * except DeleteBracing blocks on .Result. Lookups and writes log request failures and return null,
 * false or an empty sequence instead of throwing. The export and import calls let exceptions reach
 * the caller and discard the response.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using ProfileManager.Models.Bracing;
using ProfileManager.Service.Access.Helper;

namespace ProfileManager.Service.Access.Bracing
{
    public static class BracingControlller
    {
        #region Public Methods
        /// <summary>
        /// Runs lazily as an iterator, so no request is sent until enumeration starts, and each new
        /// enumeration sends it again. The fetch has its own try because yield return cannot appear
        /// in a try block that has a catch clause. The flag carries the failure out to the loop, so
        /// a failed request yields an empty sequence, while errors during deserialization reach the
        /// caller.
        /// </summary>
        public static IEnumerable<string> GetBracingNames()
        {
            var hasError = false;
            System.IO.Stream stream = null;
            try
            {
                stream = ServiceConnection.Client.GetStreamAsync("api/Bracing/Bracing/GetBracingNames").Result;
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message);
                Log.Write("Expection Stack Trace : " + ex.StackTrace);
                hasError = true;
            }

            if (stream != null && !hasError)
                foreach (string item in YieldDeserialize.Deserialize<string>(stream))
                {
                    yield return item;
                }
        }

        /// <summary>
        /// Same lazy pattern as GetBracingNames, but yields whole Bracing objects.
        /// </summary>
        public static IEnumerable<ProfileManager.Models.Bracing.Bracing> GetBracings()
        {
            var hasError = false;
            System.IO.Stream stream = null;
            try
            {
                stream = ServiceConnection.Client.GetStreamAsync("api/Bracing/Bracing/GetBracings").Result;
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message);
                Log.Write("Expection Stack Trace : " + ex.StackTrace);
                hasError = true;
            }
            if (stream != null && !hasError)
                foreach (ProfileManager.Models.Bracing.Bracing item in YieldDeserialize.Deserialize<ProfileManager.Models.Bracing.Bracing>(stream))
                {
                    yield return item;
                }


        }

        public static ProfileManager.Models.Bracing.Bracing GetBracingByName(string name)
        {
            try
            {
                // Only 200 OK returns a value. NotFound and every other status, including 204,
                // fall to default and give null, so null does not tell a missing name from a
                // server error. The name is appended without URL escaping.
                switch (ServiceConnection.Client.GetAsync("api/Bracing/Bracing/GetBracingByName/" + name).Result)
                {
                    case { StatusCode: HttpStatusCode.OK } data:
                        return data.Content.ReadAsAsync<ProfileManager.Models.Bracing.Bracing>().Result;
                    case { StatusCode: HttpStatusCode.NotFound }:
                    default:
                        Log.Write("No facades found", LogLevel.Warning);

                        return null;
                }
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message);
                Log.Write("Expection Stack Trace : " + ex.StackTrace);

                return null;
            }
        }


        public static bool AddPreset(ProfileManager.Models.Bracing.Bracing bracing)
        {
            try
            {
                // Success means exactly 200 OK; a 201 Created reply returns false.
                if (ServiceConnection.Client.PostAsJsonAsync("api/Bracing/Bracing/", bracing).Result.StatusCode == HttpStatusCode.OK) return true;

                return false;
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message);
                Log.Write("Expection Stack Trace : " + ex.StackTrace);
            }

            return false;
        }

        public static async Task DeleteBracing(int id)
        {
            try
            {
                // The response status is not checked, so a 404 completes normally; only thrown
                // exceptions are logged, and they are not rethrown.
                await ServiceConnection.Client.DeleteAsync($"api/Bracing/Bracing/DeleteBracing/{id}");
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message);
                Log.Write("Expection Stack Trace : " + ex.StackTrace);
            }
        }

        public static void Export(string filepath)
        {
            // Colons and both slash kinds become tokens so the path fits one URL segment:
            // C:\data\b.xml becomes C%25A%25Fdata%25Fb.xml.
            filepath = filepath.Replace(":", "%25A");
            filepath = filepath.Replace("/", "%25F");
            filepath = filepath.Replace("\\", "%25F");

            // No try block here, so a failed request throws to the caller; the response is
            // discarded, giving no sign of success.
            _ = ServiceConnection.Client.GetAsync($"api/Bracing/Bracing/ExportBracings/{ filepath}").Result;
        }

        public static void ExportSingleBracing(string filepath, int id)
        {
            filepath = filepath.Replace(":", "%25A");
            filepath = filepath.Replace("/", "%25F");
            filepath = filepath.Replace("\\", "%25F");

            _ = ServiceConnection.Client.GetAsync($"api/Bracing/Bracing/ExportSingleBracings/{filepath}/{id}").Result;
        }

        public static void Import(string filepath)
        {
            filepath = filepath.Replace(":", "%25A");
            filepath = filepath.Replace("/", "%25F");
            filepath = filepath.Replace("\\", "%25F");

            _ = ServiceConnection.Client.GetAsync($"api/Bracing/Bracing/ImportBracings/{ filepath}").Result;
        }
        #endregion Public Methods
    }
}
