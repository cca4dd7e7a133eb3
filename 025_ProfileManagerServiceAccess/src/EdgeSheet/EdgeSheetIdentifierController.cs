/*
 * Wraps the edge-sheet identifier endpoints of the shared ServiceConnection client. The list
 * getters are iterators that stream identifiers and deserialize them lazily. The by-id fetch
 * returns a collection, which is empty on any failure. Update sends the identifier as JSON, and
 * delete places the nullable id straight after the route prefix.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using ProfileManager.Models.EdgeSheet;
using ProfileManager.Service.Access.Helper;

namespace ProfileManager.Service.Access.EdgeSheet
{
    /// <summary>
    /// Static access to edge-sheet identifier endpoints. The streaming getters let errors
    /// propagate, while the Task methods log them; the update also rethrows after logging.
    /// </summary>
    public static class EdgeSheetIdentifierController
    {
        /// <summary>
        /// No request is sent until enumeration begins, and each identifier is yielded as
        /// YieldDeserialize reads it.
        /// </summary>
        public static IEnumerable<EdgeSheetIdentifier> GetEdgeSheetIdentifier()
        {
            var stream = ServiceConnection.Client
                .GetStreamAsync("api/edgesheet/EdgeSheetIdentifiers/GetEdgeSheetIdentifiers")
                .Result;

            foreach (var obj in YieldDeserialize.Deserialize<EdgeSheetIdentifier>(stream))
            {
                yield return obj;
            }
        }

        /// <summary>
        /// A status of 200 returns the deserialized collection. A 404, any other status, or any
        /// exception each return a new empty list after logging.
        /// </summary>
        public static async Task<IEnumerable<EdgeSheetIdentifier>> GetEdgeSheetIdentifierById(int id)
        {
            try
            {
                var result = ServiceConnection.Client
                    .GetAsync($"api/edgesheet/EdgeSheetIdentifiers/GetEdgeSheetIdentifierById/{id}")
                    .Result;

                switch (result.StatusCode)
                {
                    case HttpStatusCode.OK:
                        return await result.Content.ReadAsAsync<IEnumerable<EdgeSheetIdentifier>>();
                    case HttpStatusCode.NotFound:
                    default:
                        Log.Write("No facadeidentifier found", LogLevel.Warning);
                        return new List<EdgeSheetIdentifier>();
                }
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write($"Exception Message : {ex.Message}");
                Log.Write($"Expection Stack Trace : {ex.StackTrace}");
                return new List<EdgeSheetIdentifier>();
            }
        }

        public static IEnumerable<EdgeSheetIdentifier> GetFavoriteEdgeSheetIdentifier()
        {
            var stream = ServiceConnection.Client
                .GetStreamAsync("api/edgesheet/EdgeSheetIdentifiers/GetFavoriteEdgeSheetIdentifier")
                .Result;

            foreach (var obj in YieldDeserialize.Deserialize<EdgeSheetIdentifier>(stream))
            {
                yield return obj;
            }
        }

        /// <summary>
        /// String interpolation formats a defined enum member by its name, so a member Foo requests
        /// .../GetEdgeSheetIdentifierByType/Foo.
        /// </summary>
        public static IEnumerable<EdgeSheetIdentifier> GetEdgeSheetIdentifierByType(EdgeSheetType type)
        {
            var stream = ServiceConnection.Client
                .GetStreamAsync($"api/edgesheet/EdgeSheetIdentifiers/GetEdgeSheetIdentifierByType/{type}")
                .Result;

            foreach (var obj in YieldDeserialize.Deserialize<EdgeSheetIdentifier>(stream))
            {
                yield return obj;
            }
        }

        public static IEnumerable<EdgeSheetIdentifier> GetFavoriteEdgeSheetIdentifierByType(EdgeSheetType type)
        {
            var stream = ServiceConnection.Client
                .GetStreamAsync($"api/edgesheet/EdgeSheetIdentifiers/GetFavoriteEdgeSheetIdentifierByType/{type}")
                .Result;

            foreach (var obj in YieldDeserialize.Deserialize<EdgeSheetIdentifier>(stream))
            {
                yield return obj;
            }
        }

        /// <summary>
        /// The string parameter fills the series segment of the path as given, without encoding.
        /// </summary>
        public static IEnumerable<EdgeSheetIdentifier> GetEdgeSheetIdentifierBySeries(string type)
        {
            var stream = ServiceConnection.Client
                .GetStreamAsync($"api/edgesheet/EdgeSheetIdentifiers/GetEdgeSheetIdentifierBySeries/{type}")
                .Result;

            foreach (var obj in YieldDeserialize.Deserialize<EdgeSheetIdentifier>(stream))
            {
                yield return obj;
            }
        }

        public static async Task UpdateEdgeSheetIdentifier(EdgeSheetIdentifier edgeSheetIdentifier)
        {
            try
            {
                // The PUT goes to the EdgeSheetElements route, with the identifier's ID as the
                // final segment and the identifier as the JSON body.
                var response = await ServiceConnection.Client
                    .PutAsJsonAsync($"api/edgesheet/EdgeSheetElements/UpdateEdgeSheetIdentifier/{edgeSheetIdentifier.ID}", edgeSheetIdentifier);
                response.EnsureSuccessStatusCode();
            }
            catch(Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write($"Exception Message : {ex.Message}");
                Log.Write($"Expection Stack Trace : {ex.StackTrace}");
                throw;
            }
        }

        /// <summary>
        /// There is no try/catch and no status check. Exceptions from DeleteAsync propagate to the
        /// awaiting caller, and any response status completes normally.
        /// </summary>
        public static async Task DeleteEdgeSheetIdentifier(int? identifierID)
        {
            await ServiceConnection.Client
                .DeleteAsync($"api/edgesheet/EdgeSheetIdentifiers/{identifierID}");

        }


    }
}
