/*
 * Fetches norm names from api/user/standard, either all of them or only the favorites, as string
 * lists read from the response body; failures are logged and become an empty list.
 */
using ProfileManager.Models.Profile;
using ProfileManager.Service.Access.Helper;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace ProfileManager.Service.Access.User
{
    public static class StandardController
    {
        public static async Task<IEnumerable<string>> GetNorms()
        {
            try
            {
                var result = new List<string>();
                // The request is waited on with .Result, so the calling thread blocks until the
                // response arrives; only the body read is awaited.
                var response = ServiceConnection.Client.GetAsync($"api/user/standard").Result;
                // Only a 200 reads the body; any other status logs a warning and returns an empty
                // list.
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        result = await response.Content.ReadAsAsync<List<string>>();
                        break;
                    case HttpStatusCode.NotFound:
                    default:
                        Log.Write("Not Types found.", LogLevel.Warning);
                        result = new List<string>();
                        break;
                }
                return result;
            }
            catch (Exception e)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + e.Message, LogLevel.None);
                Log.Write("Expection Stack Trace : " + e.StackTrace, LogLevel.None);
                return new List<string>();
            }
        }

        public static async Task<IEnumerable<string>> GetFavoriteNorms()
        {
            try
            {
                var result = new List<string>();
                var response = ServiceConnection.Client.GetAsync($"api/user/standard/Favorite").Result;
                // Any 2xx status reads the body, not just 200; other statuses return the empty
                // list created above without any log entry, unlike GetNorms.
                if (response.IsSuccessStatusCode)
                {
                    result = await response.Content.ReadAsAsync<List<string>>();
                }
                return result;
            }
            catch (Exception e)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + e.Message, LogLevel.None);
                Log.Write("Expection Stack Trace : " + e.StackTrace, LogLevel.None);
                return new List<string>();
            }
        }
    }
}
