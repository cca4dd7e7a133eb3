/*
 * Sends a directory path to an import route by packing it into a single URL segment, after
 * rewriting the characters that would break the route. The one static call blocks on the POST,
 * treats 204 No Content as success and logs any other status or exception without throwing to its
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using ProfileManager.Models.Facade;

namespace ProfileManager.Service.Access.Facade.User
{
    public class ImportController
    {
        public static void CreateDatabase(string directory)
        {
            try
            {
                // ':' becomes "%25A", and both '/' and '\' become "%25F". For example, C:\data\in
                // gives C%25A%25Fdata%25Fin. A null directory throws here and the catch logs it.
                directory = directory.Replace(":", "%25A");
                directory = directory.Replace("/", "%25F");
                directory = directory.Replace("\\", "%25F");
                HttpResponseMessage response = ServiceConnection.Client.PostAsync("api/facade/user/import/ReadFacadesFromDirectory/" + directory, null).Result;
                switch (response.StatusCode)
                {
                    case HttpStatusCode.NoContent: return;
                    // Any status other than 204, including 200, is logged as a warning.
                    case HttpStatusCode.NotFound: default: Log.Write("No facades found", LogLevel.Warning); return;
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
