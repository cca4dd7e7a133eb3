/*
 * Exposes the service's beam identifier queries as lazy sequences filtered by series, norm, type
 * or norm and type, with a favorite variant of each norm and type filter, plus a delete by ID.
 * Each reader builds a path under api/user/beamidentifier, blocks on GetStreamAsync through the
 * shared ServiceConnection.Client and yields what the stream deserializes to. The readers have no
 * try, so a failed request surfaces to the caller when enumeration starts, not when the method is
 * called.
 */
using Newtonsoft.Json;
using ProfileManager.Models.Profile;
using ProfileManager.Service.Access.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace ProfileManager.Service.Access.User
{
    //BeamIdentifier
    public static class BeamIdentifierController
    {
        public static IEnumerable<BeamIdentifier> GetBeamIdentifierDistinctBySeries()
        {
            // Because this is an iterator, the log line is written when enumeration begins, not
            // when the method is called.
            Log.Write("HttpConnection : Get Beam Identifiers distinct by series.", LogLevel.None);
            // A network error or non-success status comes out of the caller's first MoveNext as an
            // AggregateException from .Result, wrapping the HttpRequestException.
            var result = ServiceConnection.Client.GetStreamAsync($"api/user/beamidentifier/DistinctBySeries").Result;
            foreach (var o in result.Deserialize<BeamIdentifier>())
            {
                yield return o;
            }
        }
        public static IEnumerable<BeamIdentifier> GetBeamIdentifiersByNorm(string norm)
        {
            var result = ServiceConnection.Client.GetStreamAsync($"api/user/beamidentifier/ByNorm/{norm}").Result;
            foreach (var o in result.Deserialize<BeamIdentifier>())
            {
                yield return o;
            }
        }
        public static IEnumerable<BeamIdentifier> GetBeamIdentifiersByType(string type)
        {
            var result = ServiceConnection.Client.GetStreamAsync($"api/user/beamidentifier/ByType/{type}").Result;
            foreach (var o in result.Deserialize<BeamIdentifier>())
            {
                yield return o;
            }
        }
        public static IEnumerable<BeamIdentifier> GetBeamIdentifiersByNormAndType(string norm, string type)
        {
            // norm and type become two path segments in that order; with norm "A" and type "B" the
            // path ends ByNormAndType/A/B.
            var result = ServiceConnection.Client.GetStreamAsync($"api/user/beamidentifier/ByNormAndType/{norm}/{type}").Result;
            foreach (var o in result.Deserialize<BeamIdentifier>())
            {
                yield return o;
            }
        }

        public static IEnumerable<BeamIdentifier> GetFavoriteBeamIdentifiers()
        {
            var result = ServiceConnection.Client.GetStreamAsync($"api/user/beamidentifier/Favorite").Result;
            foreach (var o in result.Deserialize<BeamIdentifier>())
            {
                yield return o;
            }
        }
        public static IEnumerable<BeamIdentifier> GetFavoriteBeamIdentifiersByNorm(string norm)
        {
            var result = ServiceConnection.Client.GetStreamAsync($"api/user/beamidentifier/FavoriteByNorm/{norm}").Result;
            foreach (var o in result.Deserialize<BeamIdentifier>())
            {
                yield return o;
            }
        }
        public static IEnumerable<BeamIdentifier> GetFavoriteBeamIdentifiersByType(string type)
        {
            var result = ServiceConnection.Client.GetStreamAsync($"api/user/beamidentifier/FavoriteByType/{type}").Result;
            foreach (var o in result.Deserialize<BeamIdentifier>())
            {
                yield return o;
            }
        }
        public static IEnumerable<BeamIdentifier> GetFavoriteBeamIdentifiersByNormAndType(string norm, string type)
        {
            var result = ServiceConnection.Client.GetStreamAsync($"api/user/beamidentifier/FavoriteByNormAndType/{norm}/{type}").Result;
            foreach (var o in result.Deserialize<BeamIdentifier>())
            {
                yield return o;
            }
        }

        /// <summary>
        /// Unlike the readers, this method catches: the response status is not checked, and
        /// exceptions from sending are logged and swallowed, so the caller sees no failure.
        /// </summary>
        public static async Task DeleteBeamIdentifier(int BeamIdentifierID)
        {
            try
            {
                _ = await ServiceConnection.Client.DeleteAsync(string.Format("api/user/beamidentifier/{0}", BeamIdentifierID));
            }
            catch (Exception e)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + e.Message, LogLevel.None);
                Log.Write("Expection Stack Trace : " + e.StackTrace, LogLevel.None);
            }
        }
    }
}
