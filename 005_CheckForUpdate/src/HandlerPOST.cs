/*
 * Sends form-encoded POST requests to three endpoints under Program.Server through one shared
 * HttpClient that authenticates with Program.Pwd and gives up after five seconds. Each method
 * swallows every exception, so callers cannot tell a failed post from a successful one. Instead
 * they wait on the returned task with their own time limit.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace CheckForUpdate
{
    static class HandlerPOST
    {
        /// <summary>
        /// Shared for the process lifetime; these static fields read Program.Pwd and Program.Server
        /// once, when this class is first used.
        /// </summary>
        private static readonly HttpClientHandler Handler = new HttpClientHandler {Credentials = new NetworkCredential("updateuser", Program.Pwd)};
        private static readonly HttpClient HttpClient = new HttpClient(Handler) {Timeout = new TimeSpan(0, 0, 5)};

        private static readonly string XMLURL = Program.Server + "/xmlupdatecheck.php";
        private static readonly string SWVerwaltURL = Program.Server + "/swupdatecheck.php";
        private static readonly string NXVerwaltURL = Program.Server + "/nxupdatecheck.php";

        public static async Task RunPostXML(Dictionary<string, string> postData)
        {
            try
            {
                var content = new FormUrlEncodedContent(postData);
                // The response is discarded; callers fetch any result separately as XML through
                // HandlerXML using the same id.
                await HttpClient.PostAsync(XMLURL, content).ConfigureAwait(false);
            }
            catch
            {
                // ignored
            }
        }

        public static async Task RunPostSW(Dictionary<string, string> postData)
        {
            try
            {
                var content = new FormUrlEncodedContent(postData);
                await HttpClient.PostAsync(SWVerwaltURL, content).ConfigureAwait(false);
            }
            catch
            {
                // ignored
            }
        }

        public static async Task RunPostNX(Dictionary<string, string> postData)
        {
            try
            {
                var content = new FormUrlEncodedContent(postData);
                await HttpClient.PostAsync(NXVerwaltURL, content).ConfigureAwait(false);
            }
            catch
            {
                // ignored
            }
        }
    }
}
