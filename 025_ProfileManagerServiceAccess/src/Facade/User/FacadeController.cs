/*
 * Wraps the facade user endpoints of a web service: each method sends one request over the shared
 * ServiceConnection.Client, then turns the reply into FacadeElement or FacadeDimension values. A
 * method builds a relative URL, waits for the response and deserializes the body only when the
 * status is 200 OK. Any other status, and any exception, is logged rather than thrown. The async
 * list reads then return an empty list, while single-item and identifier-based lookups return
 * null. The delete, post and put calls return no result and ignore the response status, so callers
 * cannot tell whether a write succeeded. No state is kept apart from the shared client.
 */
using Newtonsoft.Json;
using ProfileManager.Models.Facade;
using ProfileManager.Service.Access.Facade.User;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

using Log = ProfileManager.Log;
using LogLevel = ProfileManager.LogLevel;
using System.Net.Http.Headers;

namespace ProfileManager.Service.Access.Facade.User
{
    /// <summary>
    /// Stateless static methods; each call stands alone, so no order of calls is required.
    /// </summary>
    public static class FacadeController
    {
        /// <summary>
        /// Returns every facade, or an empty list on any failure, so an empty result can mean
        /// either no data or a failed request.
        /// </summary>
        public static async Task<IEnumerable<FacadeElement>> GetFacades()
        {
            try
            {
                // .Result blocks the calling thread until the response arrives, and a transport
                // failure is raised as an AggregateException, which the catch below handles.
                var responseTask = ServiceConnection.Client.GetAsync("api/facade/user/facade/GetFacades").Result;

                switch (responseTask.StatusCode)
                {
                    // ReadAsAsync deserializes the body into the requested type, and a body that
                    // cannot be read as that type throws into the catch.
                    case System.Net.HttpStatusCode.OK: return await responseTask.Content.ReadAsAsync<IEnumerable<FacadeElement>>();
                    // Covers every status other than 200, including 204 and server errors; all of
                    // them are reported with the same warning.
                    default:
                        {
                            Log.Write("No facades found", LogLevel.Warning);
                            return new List<FacadeElement>();
                        }
                }
            }
            catch (Exception ex)
            {
                // Logs three lines per exception. For a failure raised through .Result, the
                // message is that of the wrapping AggregateException.
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message);
                Log.Write("Expection Stack Trace : " + ex.StackTrace);
                return new List<FacadeElement>();
            }
        }

        /// <summary>
        /// Same contract as GetFacades, against the favorites route: an empty list on a non-OK
        /// status or an exception.
        /// </summary>
        public static async Task<IEnumerable<FacadeElement>> GetFavoriteFacades()
        {
            try
            {
                var responseTask = ServiceConnection.Client.GetAsync("api/facade/user/facade/GetFavoriteFacades").Result;

                switch (responseTask.StatusCode)
                {
                    case System.Net.HttpStatusCode.OK: return await responseTask.Content.ReadAsAsync<IEnumerable<FacadeElement>>();
                    default:
                        {
                            Log.Write("No facades found", LogLevel.Warning);
                            return new List<FacadeElement>();
                        }
                }
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message);
                Log.Write("Expection Stack Trace : " + ex.StackTrace);
                return new List<FacadeElement>();
            }
        }


        /// <summary>
        /// Returns the facade with the given id, or null when the status is not OK or the call
        /// throws.
        /// </summary>
        public static async Task<FacadeElement> GetFacadeByID(int id)
        {
            try
            {
                var responseTask = ServiceConnection.Client.GetAsync($"api/facade/user/facade/GetFacadeByID/{id}").Result;

                switch (responseTask.StatusCode)
                {
                    case System.Net.HttpStatusCode.OK: return await responseTask.Content.ReadAsAsync<FacadeElement>();
                    default:
                        {
                            Log.Write("No facade with the given id found", LogLevel.Warning);
                            return null;
                        }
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

        /// <summary>
        /// Looks up one facade by series and size and returns null on failure. A null argument
        /// makes GetBytes throw, which also ends in null.
        /// </summary>
        public static async Task<FacadeElement> GetFacadeBySeriesAndSize(string series, string size)
        {
            try
            {
                // Sends each string as its UTF-8 bytes joined by commas, so characters such as '/'
                // cannot break the path. For example, "A/1" becomes bytes 65, 47, 49 and the
                // segment "65,47,49".
                var encodedSeries = string.Join(",", UTF8Encoding.UTF8.GetBytes(series));
                var encodedSize = string.Join(",", UTF8Encoding.UTF8.GetBytes(size));

                // Logs the two encoded segments at the default level before the request is sent.
                Log.Write("api/facade/user/facade/GetFacadeBySeriesAndSize/" + encodedSeries + "/" + encodedSize);

                var responseTask = ServiceConnection.Client.GetAsync("api/facade/user/facade/GetFacadeBySeriesAndSizeBytes/" + encodedSeries + "/" + encodedSize).Result;

                switch (responseTask.StatusCode)
                {
                    case System.Net.HttpStatusCode.OK: return await responseTask.Content.ReadAsAsync<FacadeElement>();
                    default:
                        {
                            Log.Write("No facade with the given id found", LogLevel.Warning);
                            return null;
                        }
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

        /// <summary>
        /// Synchronous lookup by the identifier's ID; a null identifier throws inside the try, so
        /// it ends in null.
        /// </summary>
        public static IEnumerable<FacadeElement> GetFacadesByIdentifier(FacadeIdentifier facadidentifier)
        {
            try
            {
                var responseTask = ServiceConnection.Client.GetAsync($"api/facade/user/facade/ByFacadeIdentifier/{facadidentifier.ID}").Result;

                switch (responseTask.StatusCode)
                {
                    // Blocks on the body read as well, and returns the List typed as IEnumerable.
                    case System.Net.HttpStatusCode.OK: return responseTask.Content.ReadAsAsync<List<FacadeElement>>().Result;
                    default:
                        {
                            Log.Write("No facade with the given id found", LogLevel.Warning);
                            return null;
                        }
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

        /// <summary>
        /// Same pattern as GetFacadesByIdentifier, against the FullFacadeByFacadeIdentifier route;
        /// null on any failure.
        /// </summary>
        public static IEnumerable<FacadeElement> GetFullFacadeByFacadeIdentifier(FacadeIdentifier facadidentifier)
        {
            try
            {
                var responseTask = ServiceConnection.Client.GetAsync($"api/facade/user/facade/FullFacadeByFacadeIdentifier/{facadidentifier.ID}").Result;

                switch (responseTask.StatusCode)
                {
                    case System.Net.HttpStatusCode.OK: return responseTask.Content.ReadAsAsync<List<FacadeElement>>().Result;
                    default:
                        {
                            Log.Write("No facade with the given id found", LogLevel.Warning);
                            return null;
                        }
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


        /// <summary>
        /// Returns the dimensions for the identifier's ID, or null when the status is not OK or the
        /// call throws.
        /// </summary>
        public static IEnumerable<FacadeDimension> GetDimensionsByFacadeIdendtifier(FacadeIdentifier facadidentifier)
        {
            try
            {
                var responseTask = ServiceConnection.Client.GetAsync($"api/facade/user/facade/GetDimensionsByFacadeIdendtifier/{facadidentifier.ID}").Result;

                switch (responseTask.StatusCode)
                {
                    case System.Net.HttpStatusCode.OK: return responseTask.Content.ReadAsAsync<List<FacadeDimension>>().Result;
                    default:
                        {
                            Log.Write("No facade with the given id found", LogLevel.Warning);
                            return null;
                        }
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


        /// <summary>
        /// Returns the favorite facades for the identifier's ID, or null on any failure.
        /// </summary>
        public static IEnumerable<FacadeElement> GetFavoriteFacadeByIdentifier(FacadeIdentifier facadidentifier)
        {
            try
            {
                var responseTask = ServiceConnection.Client.GetAsync($"api/facade/user/facade/FavoriteByFacadeIdentifier/{facadidentifier.ID}").Result;

                switch (responseTask.StatusCode)
                {
                    case System.Net.HttpStatusCode.OK: return responseTask.Content.ReadAsAsync<List<FacadeElement>>().Result;
                    default:
                        {
                            Log.Write("No facade with the given id found", LogLevel.Warning);
                            return null;
                        }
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

        /// <summary>
        /// Deletes by id. A null FacadeID interpolates as an empty string, so the request then goes
        /// to the bare "api/facade/user/facade/" route.
        /// </summary>
        public static async Task DeleteFacade(int? FacadeID)
        {
            try
            {
                // Awaited rather than blocked on, so the caller's thread is released while the
                // request runs.
                var responseTask = await ServiceConnection.Client.DeleteAsync($"api/facade/user/facade/{FacadeID}");

                // The only case does nothing, so every status, success or error, leaves the method
                // without a log line or a result.
                switch (responseTask.StatusCode)
                {
                    case System.Net.HttpStatusCode.NoContent: { }
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message);
                Log.Write("Expection Stack Trace : " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Not async: it blocks on the post and then hands back an already completed Task, so
        /// awaiting it returns only after the request has finished.
        /// </summary>
        public static Task PostFacade(FacadeElement facadeElement)
        {
            try
            {
                // PostAsJsonAsync serializes facadeElement as the JSON request body.
                var responseTask = ServiceConnection.Client.PostAsJsonAsync("api/facade/user/facade/", facadeElement).Result;

                switch (responseTask.StatusCode)
                {
                    case System.Net.HttpStatusCode.NoContent: { }
                        break;
                }
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message);
                Log.Write("Expection Stack Trace : " + ex.StackTrace);
            }
            // Reached only after the catch, so an exception still yields a completed Task rather
            // than a faulted one.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Sends the element to a route built from its own ID. A null element throws inside the try
        /// and is only logged.
        /// </summary>
        public static async Task PutFacade(FacadeElement facadeElement)
        {
            try
            {
                var responseTask = await ServiceConnection.Client.PutAsJsonAsync($"api/facade/user/facade/AddFacade/{facadeElement.ID}", facadeElement);

                // As with delete, the status is not checked, so a rejected update looks the same
                // to the caller as a successful one.
                switch (responseTask.StatusCode)
                {
                    case System.Net.HttpStatusCode.NoContent: { }
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message);
                Log.Write("Expection Stack Trace : " + ex.StackTrace);
            }
        }
    }
}
