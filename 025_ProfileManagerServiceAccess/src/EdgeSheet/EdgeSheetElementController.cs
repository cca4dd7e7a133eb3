/*
 * Wraps the edge-sheet element endpoints of the shared ServiceConnection client in static calls.
 * The list getters are iterators: each blocks on a stream request and yields elements one at a
 * time as YieldDeserialize reads them. The identifier-object overloads forward to the int
 * versions. The single-element fetch returns null on any failure, add and update log and then
 * rethrow, and delete logs exceptions and swallows them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using ProfileManager.Models.EdgeSheet;
using ProfileManager.Service.Access.Helper;

namespace ProfileManager.Service.Access.EdgeSheet
{
    public static class EdgeSheetElementController
    {
        #region Get

        /// <summary>
        /// As an iterator, this sends no GET at the call, only when enumeration begins. The .Result
        /// then blocks that first MoveNext until the response stream arrives, and a request failure
        /// surfaces there, wrapped in an AggregateException. Elements are handed out one by one as
        /// they are deserialized from the stream.
        /// </summary>
        public static IEnumerable<EdgeSheetElement> GetAllEdgeSheetElements()
        {
            var stream = ServiceConnection.Client
                .GetStreamAsync("api/edgesheet/EdgeSheetElements/GetAllEdgeSheetElements")
                .Result;

            foreach (var obj in YieldDeserialize.Deserialize<EdgeSheetElement>(stream))
            {
                yield return obj;
            }
        }

        public static IEnumerable<EdgeSheetElement> GetAllFavoriteEdgeSheetElements()
        {
            var stream = ServiceConnection.Client
                .GetStreamAsync("api/edgesheet/EdgeSheetElements/GetAllFavoriteEdgeSheetElements")
                .Result;

            foreach (var obj in YieldDeserialize.Deserialize<EdgeSheetElement>(stream))
            {
                yield return obj;
            }
        }

        /// <summary>
        /// The int becomes the last path segment; for example, identifierID 7 requests
        /// .../GetEdgeSheetElementsByIdentifierID/7.
        /// </summary>
        public static IEnumerable<EdgeSheetElement> GetEdgeSheetElementsByIdentifierID(int identifierID)
        {
            var stream = ServiceConnection.Client
                .GetStreamAsync($"api/edgesheet/EdgeSheetElements/GetEdgeSheetElementsByIdentifierID/{identifierID}")
                .Result;

            foreach (var obj in YieldDeserialize.Deserialize<EdgeSheetElement>(stream))
            {
                yield return obj;
            }
        }

        /// <summary>
        /// The name is placed in the path exactly as given, and this method does no URL encoding of
        /// it.
        /// </summary>
        public static IEnumerable<EdgeSheetElement> GetEdgeSheetElementsByName(string name)
        {
            var stream = ServiceConnection.Client
                .GetStreamAsync($"api/edgesheet/EdgeSheetElements/SearchEdgeSheetByName/{name}")
                .Result;

            foreach (var obj in YieldDeserialize.Deserialize<EdgeSheetElement>(stream))
            {
                yield return obj;
            }
        }

        public static IEnumerable<EdgeSheetElement> GetFavoriteEdgeSheetElementsByName(string name)
        {
            var stream = ServiceConnection.Client
                .GetStreamAsync($"api/edgesheet/EdgeSheetElements/SearchFavoriteEdgeSheetByName/{name}")
                .Result;

            foreach (var obj in YieldDeserialize.Deserialize<EdgeSheetElement>(stream))
            {
                yield return obj;
            }
        }

        /// <summary>
        /// This overload forwards to the int version. Because it is also an iterator,
        /// identifier.ID.Value is read, and may throw, only when enumeration starts, not at the
        /// call.
        /// </summary>
        public static IEnumerable<EdgeSheetElement> GetEdgeSheetElementsByIdentifierID(EdgeSheetIdentifier identifier)
        {
            foreach (var element in GetEdgeSheetElementsByIdentifierID(identifier.ID.Value))
            {
                yield return element;
            }
        }

        /// <summary>
        /// This resolves to the int overload below, so it queries the favorite-elements endpoint
        /// rather than the plain one.
        /// </summary>
        public static IEnumerable<EdgeSheetElement> GetFavoriteEdgeSheetElementsByIdentifierID(EdgeSheetIdentifier identifier)
        {
            foreach (var element in GetFavoriteEdgeSheetElementsByIdentifierID(identifier.ID.Value))
            {
                yield return element;
            }
        }

        public static IEnumerable<EdgeSheetElement> GetFavoriteEdgeSheetElementsByIdentifierID(int identifierID)
        {
            var stream = ServiceConnection.Client
                .GetStreamAsync($"api/edgesheet/EdgeSheetElements/GetFavoriteEdgeSheetElementsByIdentifierID/{identifierID}")
                .Result;

            foreach (var obj in YieldDeserialize.Deserialize<EdgeSheetElement>(stream))
            {
                yield return obj;
            }
        }

        /// <summary>
        /// The request itself waits on .Result, and only reading the body is awaited.
        /// </summary>
        public static async Task<EdgeSheetElement> GetEdgeSheetElementById(int id)
        {
            try
            {
                var result = ServiceConnection.Client
                    .GetAsync($"api/edgesheet/EdgeSheetElements/GetEdgeSheetElementById/{id}")
                    .Result;

                // Only status 200 yields an element. A 404 and every other status log the same
                // warning and return null, so the result does not tell a missing element apart
                // from a server error.
                switch (result.StatusCode)
                {
                    case HttpStatusCode.OK:
                        return await result.Content.ReadAsAsync<EdgeSheetElement>();
                    case HttpStatusCode.NotFound:
                    default:
                        Log.Write("No EdgeSheetElement found", LogLevel.Warning);
                        return null;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a request failure or a body that cannot be read as an
                // EdgeSheetElement, is logged as three entries and turned into null.
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write($"Exception Message : {ex.Message}");
                Log.Write($"Expection Stack Trace : {ex.StackTrace}");
                return null;
            }
        }

        /// <summary>
        /// A non-success status or a request failure is logged and then thrown to the caller.
        /// </summary>
        public static async Task UpdateEdgeSheetElement(EdgeSheetElement edgeSheetElement)
        {
            try
            {
                // The element's ID fills the last path segment, while the whole element goes as
                // the JSON body.
                var response = await ServiceConnection.Client
                    .PutAsJsonAsync($"api/edgesheet/EdgeSheetElements/UpdateEdgeSheetElement/{edgeSheetElement.ID}", edgeSheetElement);
                response.EnsureSuccessStatusCode();
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write($"Exception Message : {ex.Message}");
                Log.Write($"Expection Stack Trace : {ex.StackTrace}");
                throw;
            }
        }

        public static async Task AddEdgeSheetElement(EdgeSheetElement edgeSheetElement)
        {
            try
            {
                // No ID goes in the path. A non-2xx status makes EnsureSuccessStatusCode throw,
                // and the catch logs the exception and rethrows it, so unlike
                // GetEdgeSheetElementById the caller sees the failure.
                var response = await ServiceConnection.Client
                    .PostAsJsonAsync("api/edgesheet/EdgeSheetElements/AddEdgeSheetElement", edgeSheetElement);
                response.EnsureSuccessStatusCode();
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write($"Exception Message : {ex.Message}");
                Log.Write($"Expection Stack Trace : {ex.StackTrace}");
                throw;
            }
        }
        #endregion

        #region Delete

        /// <summary>
        /// edgeSheetElement.ID.Value is read here, before the int overload's try block, so an
        /// exception from that read reaches the caller instead of being logged.
        /// </summary>
        public static async Task DeleteEdgeSheetElement(EdgeSheetElement edgeSheetElement)
        {
            await DeleteEdgeSheetElement(edgeSheetElement.ID.Value);
        }

        public static async Task DeleteEdgeSheetElement(int id)
        {
            try
            {
                // The response status is not inspected, so a 404 or 500 completes normally. Only
                // exceptions thrown while sending are logged, and none are rethrown.
                await ServiceConnection.Client
                   .DeleteAsync($"api/edgesheet/EdgeSheetElements/DeleteEdgeSheetElement/{id}");
            }
            catch(Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write($"Exception Message : {ex.Message}");
                Log.Write($"Expection Stack Trace : {ex.StackTrace}");
            }
        }
        #endregion
    }
}
