/*
 * Exposes the custom joint endpoints under api/CustomJoints/CustomJoint/ as blocking static calls
 * through the shared ServiceConnection.Client. Single-object lookups return null when the status
 * is anything but 200 OK or the request throws. The name query returns an empty list in those
 * cases, so only the single-object lookups need a null check. GetExistingPartFiles builds on
 * GetCustomFileData, turning its list into (Uid, FilePath) pairs. Failures are written to Log
 * rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Http;
using ProfileManager.Models;
using ProfileManager.Models.CustomJoints;
using System.Threading.Tasks;

namespace ProfileManager.Service.Access.CustomConnection
{
    public static class CustomConnectionController
    {
        #region Public Methods

        public static bool AddCustomConnection(CustomConnectionData customJoint)
        {
            try
            {
                // Returns true only for exactly 200 OK. Any other status, including 201 or 204,
                // returns false, as does a thrown exception after it is logged.
                if (ServiceConnection.Client.PostAsJsonAsync("api/CustomJoints/CustomJoint/", customJoint).Result.StatusCode != HttpStatusCode.OK) return false;

                return true;
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message);
                Log.Write("Expection Stack Trace : " + ex.StackTrace);
            }

            return false;
        }

        public static async Task DeleteCustomConnection(Guid guid)
        {
            try
            {
                // The reply status is ignored, so the task completes normally even on 404.
                // Exceptions are logged and swallowed, so awaiting callers never see a failure.
                await ServiceConnection.Client.DeleteAsync("api/CustomJoints/CustomJoint/DeleteCustomConnection/" + guid.ToString());
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + ex.Message);
                Log.Write("Expection Stack Trace : " + ex.StackTrace);
            }
        }

        public static CustomConnectionData GetCusomConnectionByName(string name)
        {
            try
            {
                // The name is appended unescaped. NotFound and every status other than 200 OK
                // share the default branch, so null covers both a missing name and a server error.
                switch (ServiceConnection.Client.GetAsync("api/CustomJoints/CustomJoint/GetCustomConnectionByName/" + name).Result)
                {
                    case { StatusCode: HttpStatusCode.OK } data:
                        return data.Content.ReadAsAsync<CustomConnectionData>().Result;
                    case { StatusCode: HttpStatusCode.NotFound }:
                    default:
                        Log.Write("No facades found", LogLevel.Warning);

                        return null;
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

        public static List<CustomConnectionPartFileData> GetCustomFileData()
        {
            try
            {
                // Returns null rather than an empty list on any non-200 status or exception;
                // GetExistingPartFiles relies on this and substitutes an empty list.
                switch (ServiceConnection.Client.GetAsync("api/CustomJoints/CustomJoint/GetCustomFileData/").Result)
                {
                    case { StatusCode: HttpStatusCode.OK } data:
                        return data.Content.ReadAsAsync<List<CustomConnectionPartFileData>>().Result;

                    case { StatusCode: HttpStatusCode.NotFound }:
                    default:
                        Log.Write("No FileData found", LogLevel.Warning);
                        
                        return null;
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

        public static List<(Guid, string)> GetExistingPartFiles()
        {
            // A null from GetCustomFileData becomes an empty list, so this returns no pairs
            // instead of throwing. Each entry must carry a Uid, since a null one makes Value throw
            // InvalidOperationException, which nothing here catches. For example, entries with
            // Uids g1 and g2 and paths a.prt and b.prt give [(g1, a.prt), (g2, b.prt)].
            return (GetCustomFileData() ?? new List<CustomConnectionPartFileData>()).Select(data => (data.Uid.Value, data.FilePath)).ToList();
        }

        public static List<string> GetCustomConnectionNames(CustomConnectionFilter filter)
        {
            try
            {
                // A null filter is replaced by a default-constructed one so the service always
                // receives a body; the filter travels as JSON in a POST rather than in the URL.
                if (filter is null)
                    filter = new CustomConnectionFilter();

                switch (ServiceConnection.Client.PostAsJsonAsync("api/CustomJoints/CustomJoint/GetCustomConnectionNames/", filter).Result)
                {
                    case { StatusCode: HttpStatusCode.OK } data:
                        return data.Content.ReadAsAsync<List<string>>().Result;
                    case { StatusCode: HttpStatusCode.NotFound }:
                    default:
                        Log.Write("No connection found", LogLevel.Warning);

                        // Unlike the single-object lookups, failure here gives an empty list, so
                        // callers can enumerate the result without a null check.
                        return new List<string>();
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

        public static CustomConnectionData GetCustomConnectionByGuid(Guid guid)
        {
            try
            {
                // Guid.ToString() with no format gives the hyphenated 8-4-4-4-12 hex digit form,
                // placed directly as the last path segment.
                switch (ServiceConnection.Client.GetAsync("api/CustomJoints/CustomJoint/GetCustomConnectionByGuid/" + guid.ToString()).Result)
                {
                    case { StatusCode: HttpStatusCode.OK } data:
                        return data.Content.ReadAsAsync<CustomConnectionData>().Result;
                    case { StatusCode: HttpStatusCode.NotFound }:
                    default:
                        Log.Write("No facades found", LogLevel.Warning);

                        return null;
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

        public static CustomConnectionPartFileData GetPartByUid(Guid guid)
        {
            try
            {
                // Only 200 OK yields a part. Any other status or a thrown exception gives null, as
                // in GetCustomConnectionByGuid.
                switch (ServiceConnection.Client.GetAsync("api/CustomJoints/CustomJoint/GetPartByGuid/" + guid.ToString()).Result)
                {
                    case { StatusCode: HttpStatusCode.OK } data:
                        return data.Content.ReadAsAsync<CustomConnectionPartFileData>().Result;
                    
                    case { StatusCode: HttpStatusCode.NotFound }:
                    default:
                        Log.Write("No facades found", LogLevel.Warning);
                        
                        return null;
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

        #endregion Public Methods
    }
}
