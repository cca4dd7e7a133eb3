using System;
using System.Net;
using System.Net.Http;

namespace ProfileManager.Service.Access.EdgeSheet
{
    /// <summary>
    /// Starts a server-side edge-sheet import by passing a directory path in the URL.
    /// </summary>
    public static class EdgeSheetImportController
    {
        public static void CreateDatabase(string directory)
        {
            try
            {
                // Path separators and drive colons cannot appear in a route segment, so they are
                // swapped for tokens. For example, C:\data\x reaches the server as C%A%Fdata%Fx. Both slash
                // kinds map to %F.
                directory = directory.Replace(@":", "%25A");
                directory = directory.Replace(@"/", "%25F");
                directory = directory.Replace(@"\", "%25F");
                var result = ServiceConnection.Client
                    .PostAsync("api/edgesheet/import/ReadEdgesheetsFromDirectory/" + directory, null)
                    .Result;

                // The call blocks on .Result. Only NoContent counts as success; any other status
                // is just logged as a warning and not reported to the caller.
                switch (result.StatusCode)
                {
                    case HttpStatusCode.NoContent:
                        return;
                    case HttpStatusCode.NotFound:
                    default:
                        Log.Write("No facades found", LogLevel.Warning);
                        return;
                }
            }
            catch (Exception ex)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write($"Exception Message : {ex.Message}");
                Log.Write($"Expection Stack Trace : {ex.StackTrace}");
            }
        }
    }
}
