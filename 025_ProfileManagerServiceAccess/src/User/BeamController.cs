/*
 * Static client for the routes under api/user/beam. Single lookups and writes await or block on
 * HttpClient, catch every exception, log it, and return null or nothing. All list queries go
 * through Stream, which builds the route and yields the beams read from the response stream. Range
 * turns the bounds into path segments. The write methods discard the HTTP response, so an error
 * status from the service is neither logged nor reported; only thrown exceptions are logged.
 */
using ProfileManager.Models.Profile;
using ProfileManager.Service.Access.Helper;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace ProfileManager.Service.Access.User
{
    /// <summary>
    /// Single beams of the catalogue: lookups by id, name, identifier and height/width range
    /// (dimensions "h" and "b"), and add, update, delete.
    /// </summary>
    public static class BeamController
    {
        /// <summary>
        /// A null id interpolates as empty, giving the route "api/user/beam/".
        /// </summary>
        public static async Task<Beam> GetBeamByID(int? id)
        {
            try
            {
                var response = await ServiceConnection.Client.GetAsync($"api/user/beam/{id}");
                // Any status other than 200, including 204 or 404, ends in the warning and a null
                // return.
                if (response.StatusCode == HttpStatusCode.OK)
                    return await response.Content.ReadAsAsync<Beam>();
                Log.Write("No beam found.", LogLevel.Warning);
            }
            catch (Exception e)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + e.Message, LogLevel.None);
            }
            return null;
        }

        public static IEnumerable<Beam> GetBeamsByName(string name) => Stream($"ByName/{name}");
        public static IEnumerable<Beam> GetFavoriteBeamsByName(string name) => Stream($"FavoriteByName/{name}");
        /// <summary>
        /// Example: name "HEA", heights 100 to 200, widths 50.5 to 80 give
        /// "ByNameAndBetweenWidthAndHeight/HEA/100/200/50.5/80". The parameter order matches the
        /// segment order.
        /// </summary>
        public static IEnumerable<Beam> GetBeamsByNameAndBetweenWidthAndHeight(string name, double minHeight, double maxHeight, double minWidth, double maxWidth)
            => Stream($"ByNameAndBetweenWidthAndHeight/{name}/{Range(minHeight, maxHeight, minWidth, maxWidth)}");
        public static IEnumerable<Beam> GetFavoriteBeamsByNameAndBetweenWidthAndHeight(string name, double minHeight, double maxHeight, double minWidth, double maxWidth)
            => Stream($"FavoriteByNameAndBetweenWidthAndHeight/{name}/{Range(minHeight, maxHeight, minWidth, maxWidth)}");
        /// <summary>
        /// The route is built before Stream is called, so a null identifier throws
        /// NullReferenceException at the call, not at enumeration.
        /// </summary>
        public static IEnumerable<Beam> GetBeamsByBeamIdendtifier(BeamIdentifier identifier) => Stream($"ByIdentifier/{identifier.ID}");
        public static IEnumerable<Beam> GetFavoriteBeamsByBeamIdendtifier(BeamIdentifier identifier) => Stream($"FavoriteByIdentifier/{identifier.ID}");
        public static IEnumerable<Beam> GetFullBeamsByBeamIdendtifier(BeamIdentifier identifier) => Stream($"FullByIdentifier/{identifier.ID}");
        /// <summary>
        /// Here the identifier is the last parameter but the first route segment, ahead of the four
        /// bounds.
        /// </summary>
        public static IEnumerable<Beam> GetBeamsWithHeightAndWidthBetweenByIdentifier(double minHeight, double maxHeight, double minWidth, double maxWidth, BeamIdentifier identifier)
            => Stream($"ByIdentifierBetweenWidthAndHeight/{identifier.ID}/{Range(minHeight, maxHeight, minWidth, maxWidth)}");
        public static IEnumerable<Beam> GetFavoriteBeamsWithHeightAndWidthBetweenByIdentifier(double minHeight, double maxHeight, double minWidth, double maxWidth, BeamIdentifier identifier)
            => Stream($"FavoriteByIdentifierBetweenWidthAndHeight/{identifier.ID}/{Range(minHeight, maxHeight, minWidth, maxWidth)}");

        public static async Task PostBeam(Beam beam)
        {
            try
            {
                // Awaited, so the task completes only after the reply arrives. The reply's status
                // is ignored.
                _ = await ServiceConnection.Client.PostAsJsonAsync("api/user/beam/", beam);
            }
            catch (Exception e)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + e.Message, LogLevel.None);
            }
        }

        public static async Task PutBeam(Beam beam)
        {
            try
            {
                // The beam's ID forms the last route segment; a null ID gives "api/user/beam/".
                _ = await ServiceConnection.Client.PutAsJsonAsync($"api/user/beam/{beam.ID}", beam);
            }
            catch (Exception e)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + e.Message, LogLevel.None);
            }
        }

        public static async Task DeleteBeam(int id)
        {
            try
            {
                _ = await ServiceConnection.Client.DeleteAsync($"api/user/beam/{id}");
            }
            catch (Exception e)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + e.Message, LogLevel.None);
            }
        }

        /// <summary>
        /// Writes only the favourite flag of the beam.
        /// </summary>
        public static void SetIsFavorite(Beam beam)
        {
            try
            {
                // Blocks the calling thread until the reply arrives. The bool is written as "True"
                // or "False". Failures surface from .Result wrapped in an AggregateException, and
                // that exception's Message is what gets logged.
                _ = ServiceConnection.Client.PutAsync($"api/user/beam/Favorite/{beam.ID}/{beam.IsFavorite}", null).Result;
            }
            catch (Exception e)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + e.Message, LogLevel.None);
            }
        }

        /// <summary>
        /// Invariant culture keeps the dot as decimal separator in every locale: Range(1.5, 2, 3,
        /// 4) gives "1.5/2/3/4" even where the user culture writes "1,5".
        /// </summary>
        private static string Range(params double[] values) => string.Join("/", Array.ConvertAll(values, v => v.ToString(CultureInfo.InvariantCulture)));

        /// <summary>
        /// This is an iterator, so nothing is sent until the first MoveNext. Each new enumeration
        /// of the returned sequence sends a new request.
        /// </summary>
        private static IEnumerable<Beam> Stream(string route)
        {
            System.IO.Stream stream = null;
            try
            {
                // .Result blocks until the response headers arrive. A failed request is logged,
                // leaves stream null, and yields an empty sequence instead of throwing.
                stream = ServiceConnection.Client.GetStreamAsync("api/user/beam/" + route).Result;
            }
            catch (Exception e)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + e.Message, LogLevel.None);
            }
            // The stream is read only when the request succeeded, so callers cannot tell an error
            // from an empty result.
            if (stream != null)
                foreach (var beam in stream.Deserialize<Beam>())
                    yield return beam;
        }
    }
}
