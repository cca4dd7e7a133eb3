/*
 * Fetches the category names from the service's category endpoint over the shared client. It
 * returns the deserialized strings on an OK response, and an empty list on any other status or
 * exception, so callers never receive null.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace ProfileManager.Service.Access.Facade.User
{
    /// <summary>
    /// ControllerAccess
    /// </summary>
    public static class CategoryContorller
    {
        /// <summary>
        /// Gets all categories
        /// </summary>
        public static async Task<IEnumerable<string>> GetCategories()
        {
            try
            {
                // .Result waits for the request on the calling thread; only the body read is
                // awaited.
                var response = ServiceConnection.Client.GetAsync("api/facade/user/Category/GetCategories").Result;
                switch (response.StatusCode)
                {
                    case System.Net.HttpStatusCode.OK:                        
                        return await response.Content.ReadAsAsync<IEnumerable<string>>();
                    // NotFound falls into the default branch, so every non-OK status is logged as
                    // a warning the same way.
                    case System.Net.HttpStatusCode.NotFound:
                    default: Log.Write("No facades found", LogLevel.Warning);                        
                        return new List<string>();
                }
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message, LogLevel.None);
                Log.Write("Expection Stack Trace : " + ex.StackTrace, LogLevel.None);
                return new List<string>();
            }
        }
    }
}
