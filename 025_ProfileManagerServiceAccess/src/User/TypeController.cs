/*
 * Queries the service's api/user/Type endpoints for beam type names and favorite types, and for
 * the narrowing chain from type to series to sizes to one Beam. Each step of that chain takes the
 * values chosen in the earlier steps as extra path segments, so a caller picks a type, then a
 * series of it, then a size, before asking for the beam. Every method blocks on GetAsync, reads
 * the body with ReadAsAsync only on a 200, and otherwise logs and returns an empty list;
 * GetBeamByTypeSeriesAndSize returns null instead. Exceptions are logged and turned into the same
 * fallback.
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
    public static class TypeController
    {
        public static async Task<IEnumerable<string>> GetTypes()
        {
            try
            {
                // Starts as null, but every branch of the switch assigns it, so a non-OK response
                // still returns an empty list.
                List<string> result = null;
                var response = ServiceConnection.Client.GetAsync($"api/user/Type").Result;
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
                // The catch also returns an empty list, so callers cannot tell a failed call from
                // a type list that is really empty.
                return new List<string>();
            }
        }
        public static async Task<IEnumerable<string>> GetSeriesByType(string Type)
        {
            try
            {
                List<string> result = null;
                // Type is appended as a raw segment, so GetSeriesByType("X") requests
                // api/user/Type/GetSeriesByType/X.
                var response = ServiceConnection.Client.GetAsync($"api/user/Type/GetSeriesByType/" + Type).Result;
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        result = await response.Content.ReadAsAsync<List<string>>();
                        break;
                    case HttpStatusCode.NotFound:
                    default:
                        Log.Write("No Series found.", LogLevel.Warning);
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
        public static async Task<IEnumerable<string>> GetSizesByTypeAndSeries(string Type, string Series)
        {
            try
            {
                List<string> result = null;
                // Type and Series go in that order; for Type "A" and Series "B" the path ends
                // GetSizesByTypeAndSeries/A/B, and the returned sizes belong to that pair.
                var response = ServiceConnection.Client.GetAsync($"api/user/Type/GetSizesByTypeAndSeries/" + Type + "/" + Series).Result;
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        result = await response.Content.ReadAsAsync<List<string>>();
                        break;
                    case HttpStatusCode.NotFound:
                    default:
                        Log.Write("No Sizes found.", LogLevel.Warning);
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
        /// <summary>
        /// This is the last step of the chain. It returns the single Beam for the three chosen
        /// values, or null when the status is not 200 or the call throws, so callers must check for
        /// null, unlike the list methods here.
        /// </summary>
        public static async Task<Beam> GetBeamByTypeSeriesAndSize(string Type, string Series, string Size)
        {
            try
            {
                Beam result = null;
                // The three values are joined with '/'; Type "A", Series "B" and Size "C" give
                // GetBeamByTypeSeriesAndSize/A/B/C.
                var response = ServiceConnection.Client.GetAsync($"api/user/Type/GetBeamByTypeSeriesAndSize/" + Type + "/" + Series + "/" + Size).Result;
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        result = await response.Content.ReadAsAsync<Beam>();
                        break;
                    case HttpStatusCode.NotFound:
                    default:
                        // result stays null here, and that is what the method returns for any
                        // non-200 status.
                        Log.Write("No Sizes found.", LogLevel.Warning);
                        break;
                }
                return result;
            }
            catch (Exception e)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + e.Message, LogLevel.None);
                Log.Write("Expection Stack Trace : " + e.StackTrace, LogLevel.None);
                return null;
            }
        }
        /// <summary>
        /// This overload puts the norm straight after api/user/Type, where other routes put their
        /// action names; GetTypes("Favorite") builds exactly the URL of GetFavoriteTypes().
        /// </summary>
        public static async Task<IEnumerable<string>> GetTypes(string norm)
        {
            try
            {
                var result = new List<string>();
                var response = ServiceConnection.Client.GetAsync($"api/user/Type/" + norm).Result;
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        result = await response.Content.ReadAsAsync<List<string>>();
                        break;
                    // A 500 is the only status singled out in any method here: it logs at error
                    // level and points to the service log, yet still returns an empty list like a
                    // 404.
                    case HttpStatusCode.InternalServerError:
                        Log.Write("Internal Server Error, please see Details in the service log.", LogLevel.Error);
                        result = new List<string>();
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
        /// <summary>
        /// Returns List&lt;string&gt; rather than IEnumerable&lt;string&gt;, so callers can change
        /// the result directly; the overload below narrows the favorites to one norm with an extra
        /// path segment, for norm "N" requesting api/user/Type/Favorite/N.
        /// </summary>
        public static async Task<List<string>> GetFavoriteTypes()
        {
            try
            {
                var result = new List<string>();
                var response = ServiceConnection.Client.GetAsync($"api/user/Type/Favorite").Result;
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
        public static async Task<List<string>> GetFavoriteTypes(string norm)
        {
            try
            {
                var result = new List<string>();
                var response = ServiceConnection.Client.GetAsync($"api/user/Type/Favorite/" + norm).Result;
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
    }
}
