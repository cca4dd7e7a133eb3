/*
 * Fetches the list of type strings from the facade user endpoint through the shared client, and
 * turns any failure into an empty list.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using ProfileManager.Models.EdgeSheet;

namespace ProfileManager.Service.Access.Facade.User
{
    public static class TypeController
    {
        public static async Task<IEnumerable<string>> GetTypes()
        {
            try
            {
                var result = ServiceConnection.Client
                    .GetAsync("api/facade/user/Type/GetTypes")
                    .Result;

                // A status of 200 returns the deserialized strings. A 404, any other status, or an
                // exception from the request or the body read each log and return a new empty
                // list, so callers never see an error.
                switch (result.StatusCode)
                {
                    case HttpStatusCode.OK:
                        return await result.Content.ReadAsAsync<IEnumerable<string>>();
                    case HttpStatusCode.NotFound:
                    default:
                        Log.Write("No facades found", LogLevel.Warning);
                        return new List<string>();
                }
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write($"Exception Message : {ex.Message}");
                Log.Write($"Expection Stack Trace : {ex.StackTrace}");
                return new List<string>();
            }
        }
    }
}
