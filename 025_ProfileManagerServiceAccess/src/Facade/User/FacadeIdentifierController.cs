/*
 * Wraps the remote facade identifier service in static calls that go through the shared
 * ServiceConnection.Client and turn each response into data or a log entry instead of an
 * exception. Eight getters read list routes, narrowed by sheet type, standard or both, each with a
 * favorites variant, and return null on any non-OK status or exception. Four category getters
 * follow the same path but return an empty list on those failures. Post, Put, Edit and Delete send
 * a FacadeIdentifier or its ID and report failure only through Log. All routes are relative, so
 * they resolve against the shared client's base address.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading.Tasks;
using ProfileManager.Models.Facade;

namespace ProfileManager.Service.Access.Facade.User
{
    public static class FacadeIdentifierController
    {
        /// <summary>
        /// Fetches the unfiltered list. The switch accepts only 200 OK. A 404 and every other
        /// status, including other 2xx codes such as 204, fall into the stacked case that logs a
        /// warning and breaks out to return null.
        /// </summary>
        public static IEnumerable<FacadeIdentifier> GetFacadeIdentifier()
        {
            try
            {
                // Blocking on .Result makes the call synchronous, so a transport failure or
                // timeout arrives as an AggregateException, which the catch logs before returning
                // null.
                HttpResponseMessage response = ServiceConnection.Client.GetAsync("api/facade/user/facadeidentifier/GetFacadeIdentifier").Result;
                switch (response.StatusCode)
                {
                    // Only this path yields a collection: the JSON body is read as a List of
                    // FacadeIdentifier and handed back as IEnumerable.
                    case HttpStatusCode.OK: return response.Content.ReadAsAsync<List<FacadeIdentifier>>().Result;
                    case HttpStatusCode.NotFound: default: Log.Write("No facade with the given id found", LogLevel.Warning); break;
                }
                // Reached only when the switch breaks, so null means the service answered with
                // something other than 200, while an empty list can only come from a 200 response.
                return null;
            }
            catch (Exception ex)
            {
                // Any exception from the request, the blocking wait or reading the body is logged
                // in three lines and swallowed, so the caller gets the same null as for a bad
                // status.
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message);
                Log.Write("Expection Stack Trace : " + ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Same flow and null-on-failure rule as GetFacadeIdentifier, filtered by sheet type.
        /// </summary>
        public static IEnumerable<FacadeIdentifier> GetFacadeIdentifierByType(FacadeSheetType type)
        {
            try
            {
                // Concatenating the enum calls its ToString, so the route segment is the member
                // name rather than its number. A value with no defined member would appear as
                // digits.
                HttpResponseMessage response = ServiceConnection.Client.GetAsync("api/facade/user/facadeidentifier/GetFacadeIdentifierByType/" + type).Result;
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK: return response.Content.ReadAsAsync<List<FacadeIdentifier>>().Result;
                    case HttpStatusCode.NotFound: default: Log.Write("No facade with the given id found", LogLevel.Warning); break;
                }
                return null;
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message);
                Log.Write("Expection Stack Trace : " + ex.StackTrace);
                return null;
            }
        }

        public static IEnumerable<FacadeIdentifier> GetFacadeIdentifierByStandard(string standard)
        {
            try
            {
                // The standard string is appended without escaping, so it must be a single plain
                // path segment. For example "A/B" would split into two segments and reach a
                // different route.
                HttpResponseMessage response = ServiceConnection.Client.GetAsync("api/facade/user/facadeidentifier/GetFacadeIdentifierByStandard/" + standard).Result;
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK: return response.Content.ReadAsAsync<List<FacadeIdentifier>>().Result;
                    case HttpStatusCode.NotFound: default: Log.Write("No facade with the given id found", LogLevel.Warning); break;
                }
                return null;
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message);
                Log.Write("Expection Stack Trace : " + ex.StackTrace);
                return null;
            }
        }

        public static IEnumerable<FacadeIdentifier> GetFacadeIdentifierByTypeAndStandard(FacadeSheetType type, string standard)
        {
            try
            {
                // Type comes first and standard second, each as its own segment. For example, type
                // member X with standard "S" gives .../GetFacadeIdentifierByTypeAndStandard/X/S.
                HttpResponseMessage response = ServiceConnection.Client.GetAsync("api/facade/user/facadeidentifier/GetFacadeIdentifierByTypeAndStandard/" + type + "/" + standard).Result;
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK: return response.Content.ReadAsAsync<List<FacadeIdentifier>>().Result;
                    case HttpStatusCode.NotFound: default: Log.Write("No facade with the given id found", LogLevel.Warning); break;
                }
                return null;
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
        /// Favorites counterpart of GetFacadeIdentifier. No user or key is passed, and the route
        /// alone selects favorites. Status handling and the null result are unchanged.
        /// </summary>
        public static IEnumerable<FacadeIdentifier> GetFavoriteFacadeIdentifier()
        {
            try
            {
                HttpResponseMessage response = ServiceConnection.Client.GetAsync("api/facade/user/facadeidentifier/GetFavoriteFacadeIdentifier").Result;
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK: return response.Content.ReadAsAsync<List<FacadeIdentifier>>().Result;
                    case HttpStatusCode.NotFound: default: Log.Write("No facade with the given id found", LogLevel.Warning); break;
                }
                return null;
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message);
                Log.Write("Expection Stack Trace : " + ex.StackTrace);
                return null;
            }
        }

        public static IEnumerable<FacadeIdentifier> GetFavoriteFacadeIdentifierByType(FacadeSheetType type)
        {
            try
            {
                // Favorites counterpart of GetFacadeIdentifierByType, with the enum name as the
                // last segment.
                HttpResponseMessage response = ServiceConnection.Client.GetAsync("api/facade/user/facadeidentifier/GetFavoriteFacadeIdentifierByType/" + type).Result;
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK: return response.Content.ReadAsAsync<List<FacadeIdentifier>>().Result;
                    case HttpStatusCode.NotFound: default: Log.Write("No facade with the given id found", LogLevel.Warning); break;
                }
                return null;
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message);
                Log.Write("Expection Stack Trace : " + ex.StackTrace);
                return null;
            }
        }

        public static IEnumerable<FacadeIdentifier> GetFavoriteFacadeIdentifierByStandard(string standard)
        {
            try
            {
                // Favorites counterpart of GetFacadeIdentifierByStandard, and standard is again
                // appended unescaped.
                HttpResponseMessage response = ServiceConnection.Client.GetAsync("api/facade/user/facadeidentifier/GetFavoriteFacadeIdentifierByStandard/" + standard).Result;
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK: return response.Content.ReadAsAsync<List<FacadeIdentifier>>().Result;
                    case HttpStatusCode.NotFound: default: Log.Write("No facade with the given id found", LogLevel.Warning); break;
                }
                return null;
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message);
                Log.Write("Expection Stack Trace : " + ex.StackTrace);
                return null;
            }
        }

        public static IEnumerable<FacadeIdentifier> GetFavoriteFacadeIdentifierByTypeAndStandard(FacadeSheetType type, string standard)
        {
            try
            {
                // Favorites counterpart of the type-and-standard getter, with the same segment
                // order: type, then standard.
                HttpResponseMessage response = ServiceConnection.Client.GetAsync("api/facade/user/facadeidentifier/GetFavoriteFacadeIdentifierByTypeAndStandard/" + type + "/" + standard).Result;
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK: return response.Content.ReadAsAsync<List<FacadeIdentifier>>().Result;
                    case HttpStatusCode.NotFound: default: Log.Write("No facade with the given id found", LogLevel.Warning); break;
                }
                return null;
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
        /// The outcome is not returned. Failed statuses and exceptions are logged, not thrown,
        /// in line with the rest of this class.
        /// </summary>
        public static void PostFacadeIdentifier(FacadeIdentifier identifier)
        {
            try
            {
                // The identifier is serialized as the JSON body and posted to the collection root.
                // No ID goes in the URL, so the route alone marks this as a create.
                HttpResponseMessage response = ServiceConnection.Client.PostAsJsonAsync("api/facade/user/facadeidentifier/", identifier).Result;
                // A 200 passes silently and a 404 is logged. The default case logs only
                // non-success codes, so 201 Created or 204 No Content also count as success, while
                // 400 or 500 are logged.
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK: break;
                    case HttpStatusCode.NotFound: Log.Write("Facade identifier create failed with status " + response.StatusCode, LogLevel.Error); break;
                    default: if (!response.IsSuccessStatusCode) Log.Write("Facade identifier create failed with status " + response.StatusCode, LogLevel.Error); break;
                }
                return;
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message);
                Log.Write("Expection Stack Trace : " + ex.StackTrace);
                return;
            }
        }

        public static void PutFacadeIdentifier(FacadeIdentifier identifier)
        {
            try
            {
                // The ID goes in the URL and the whole object goes in the body. For example, ID 7
                // targets .../facadeidentifier/7. A null identifier throws on .ID before any
                // request is sent, and the catch logs it.
                HttpResponseMessage response = ServiceConnection.Client.PutAsJsonAsync("api/facade/user/facadeidentifier/" + identifier.ID, identifier).Result;
                // Same status rules as PostFacadeIdentifier: 200 and other 2xx codes are silent,
                // and any non-success code is logged as an error.
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK: break;
                    case HttpStatusCode.NotFound: Log.Write("Facade identifier update failed with status " + response.StatusCode, LogLevel.Error); break;
                    default: if (!response.IsSuccessStatusCode) Log.Write("Facade identifier update failed with status " + response.StatusCode, LogLevel.Error); break;
                }
                return;
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message);
                Log.Write("Expection Stack Trace : " + ex.StackTrace);
                return;
            }
        }

        /// <summary>
        /// The category getters differ from the getters above: every non-OK status and any
        /// exception yield a new empty list instead of null, so callers on those paths can
        /// enumerate without a null check.
        /// </summary>
        public static IEnumerable<FacadeIdentifier> GetIdentifierByCategory(string category)
        {
            try
            {
                HttpResponseMessage response = ServiceConnection.Client.GetAsync("api/facade/user/facadeidentifier/GetIdentifierByCategory/" + category).Result;
                switch (response.StatusCode)
                {
                    // Here the body is read as IEnumerable rather than List, and the deserialized
                    // value is passed through unchanged.
                    case HttpStatusCode.OK: return response.Content.ReadAsAsync<IEnumerable<FacadeIdentifier>>().Result;
                    // NotFound is stacked with default, so a 404 gets no special handling. Every
                    // non-200 status, including other 2xx, returns the same fresh empty list.
                    case HttpStatusCode.NotFound: default: Log.Write("No facade with the given id found", LogLevel.Warning); return new List<FacadeIdentifier>();
                }
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message);
                Log.Write("Expection Stack Trace : " + ex.StackTrace);
                return new List<FacadeIdentifier>();
            }
        }

        public static IEnumerable<FacadeIdentifier> GetFavoriteIdentifierByCategory(string category)
        {
            try
            {
                // Favorites route for one category, with the same empty-list fallback. The
                // category is appended unescaped as one segment.
                HttpResponseMessage response = ServiceConnection.Client.GetAsync("api/facade/user/facadeidentifier/GetFavoriteIdentifierByCategory/" + category).Result;
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK: return response.Content.ReadAsAsync<IEnumerable<FacadeIdentifier>>().Result;
                    case HttpStatusCode.NotFound: default: Log.Write("No facade with the given id found", LogLevel.Warning); return new List<FacadeIdentifier>();
                }
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message);
                Log.Write("Expection Stack Trace : " + ex.StackTrace);
                return new List<FacadeIdentifier>();
            }
        }

        public static IEnumerable<FacadeIdentifier> GetFavoriteIdentifierByCategoryAndStandard(string category, string standard)
        {
            try
            {
                // Category comes before standard in the path, and each is appended unescaped as
                // its own segment.
                HttpResponseMessage response = ServiceConnection.Client.GetAsync("api/facade/user/facadeidentifier/GetFavoriteIdentifierByCategoryAndStandard/" + category + "/" + standard).Result;
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK: return response.Content.ReadAsAsync<IEnumerable<FacadeIdentifier>>().Result;
                    case HttpStatusCode.NotFound: default: Log.Write("No facade with the given id found", LogLevel.Warning); return new List<FacadeIdentifier>();
                }
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message);
                Log.Write("Expection Stack Trace : " + ex.StackTrace);
                return new List<FacadeIdentifier>();
            }
        }

        public static IEnumerable<FacadeIdentifier> GetIdentifierByCategoryAndStandard(string category, string standard)
        {
            try
            {
                // Non-favorites counterpart of the route above, with the same segment order and
                // empty-list fallback.
                HttpResponseMessage response = ServiceConnection.Client.GetAsync("api/facade/user/facadeidentifier/GetIdentifierByCategoryAndStandard/" + category + "/" + standard).Result;
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK: return response.Content.ReadAsAsync<IEnumerable<FacadeIdentifier>>().Result;
                    case HttpStatusCode.NotFound: default: Log.Write("No facade with the given id found", LogLevel.Warning); return new List<FacadeIdentifier>();
                }
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message);
                Log.Write("Expection Stack Trace : " + ex.StackTrace);
                return new List<FacadeIdentifier>();
            }
        }

        /// <summary>
        /// The nullable ID is interpolated directly into the URL. A null ID is logged and no
        /// request is sent, and a failed status is logged.
        /// </summary>
        public static async Task DeleteFacadeIdentifier(int? FacadeIdentifierID)
        {
            try
            {
                if (FacadeIdentifierID == null) { Log.Write("Facade identifier delete called without an id", LogLevel.Error); return; }
                // Awaited rather than blocked on, so a failure arrives as its own exception, not
                // an AggregateException. The int? interpolates as its number, so 42 gives
                // .../facadeidentifier/42.
                var response = await ServiceConnection.Client.DeleteAsync($"api/facade/user/facadeidentifier/{FacadeIdentifierID}");
                if (!response.IsSuccessStatusCode) Log.Write("Facade identifier delete failed with status " + response.StatusCode, LogLevel.Error);
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message);
                Log.Write("Expection Stack Trace : " + ex.StackTrace);
            }
        }

        public static async Task EditFacadeIdentifier(FacadeIdentifier facadeIdentifier)
        {
            try
            {
                // Unlike PutFacadeIdentifier, which targets .../facadeidentifier/{ID}, this PUT
                // goes to the EditFacadeIdentifier/{ID} route and is awaited. A null
                // facadeIdentifier throws on .ID inside the try, and the catch logs it.
                var response = await ServiceConnection.Client.PutAsJsonAsync($"api/facade/user/facadeidentifier/EditFacadeIdentifier/{facadeIdentifier.ID}", facadeIdentifier);
                switch (response.StatusCode)
                {
                    // 204 No Content is the only status named. Other error statuses are logged.
                    case HttpStatusCode.NoContent: break;
                    default: if (!response.IsSuccessStatusCode) Log.Write("Facade identifier edit failed with status " + response.StatusCode, LogLevel.Error); break;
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
