/*
 * Fetches the list of standard names from the service and returns an empty list when the status is
 * not 200 or an exception occurs.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading.Tasks;

namespace ProfileManager.Service.Access.Facade.User
{
    public static class StandardController
    {
        public static async Task<IEnumerable<string>> GetStandrads()
        {
            try
            {
                // The request is blocked on with .Result even though the method is async, so the
                // calling thread waits for the response. Only the body read below is awaited.
                HttpResponseMessage response = ServiceConnection.Client.GetAsync("api/facade/user/Standard/GetStandards").Result;
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK: return await response.Content.ReadAsAsync<IEnumerable<string>>();
                    // Returns an empty list, not null, on failure, like the category getters in
                    // FacadeIdentifierController, so callers can enumerate the result directly.
                    case HttpStatusCode.NotFound: default: Log.Write("No facades found", LogLevel.Warning); return new List<string>();
                }
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message);
                Log.Write("Expection Stack Trace : " + ex.StackTrace);
                return new List<string>();
            }
        }
    }
}
