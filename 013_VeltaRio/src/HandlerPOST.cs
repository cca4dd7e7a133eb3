/*
 * Sends form-encoded key/value data to one of three PHP endpoints on the update server. The
 * endpoint URLs are built once, from the UploaderServer setting, when the type is first used. All
 * three methods share one static HttpClient whose handler bypasses any proxy. The response is
 * never read, and any exception is caught and dropped, so awaiting a call only tells the caller
 * that the attempt has finished.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace VeltaRio
{
    internal static class HandlerPOST
    {
        /// <summary>
        /// UseProxy = false sends requests straight to the server even when a system proxy is set,
        /// unlike the downloaders, which use the system web proxy.
        /// </summary>
        private static readonly HttpClientHandler handler = new HttpClientHandler
        {
            UseProxy = false
        };
        /// <summary>
        /// A single client serves every post for the life of the process; the handler it wraps is
        /// shared with it.
        /// </summary>
        private static readonly HttpClient httpClient = new HttpClient(handler);
        // The update server (setting UploaderServer of VeltaRio.exe.config; unset: uploader.example).
        internal static readonly string Server = Setting("UploaderServer", "http://uploader.example");
        private static readonly string SWUpdaterURL = Server + "/swupdater.php";
        private static readonly string InstUpdaterURL = Server + "/instupdater.php";
        private static readonly string NXUpdaterURL = Server + "/nxupdater.php";

        /// <summary>A setting of the program's own VeltaRio.exe.config, also when another program hosts it.</summary>
        internal static string Setting(string key, string unset) =>
            System.Configuration.ConfigurationManager.OpenExeConfiguration(typeof(HandlerPOST).Assembly.Location).AppSettings.Settings[key]?.Value ?? unset;

        public static async Task RunPostSW(Dictionary<string, string> postData)
        {
            try
            {
                // Pairs are encoded as application/x-www-form-urlencoded, e.g. {a:"1", b:"2"}
                // becomes "a=1&b=2". A null dictionary throws here and lands in the empty catch.
                var content = new FormUrlEncodedContent(postData);
                // The status code is not checked, so an HTTP error reply completes just like a
                // success.
                await httpClient.PostAsync(SWUpdaterURL, content);
            }
            catch
            {
            }
        }

        public static async Task RunPostInst(Dictionary<string, string> postData)
        {
            try
            {
                var content = new FormUrlEncodedContent(postData);
                await httpClient.PostAsync(InstUpdaterURL, content);
            }
            catch
            {
            }
        }

        public static async Task RunPostNX(Dictionary<string, string> postData)
        {
            try
            {
                var content = new FormUrlEncodedContent(postData);
                await httpClient.PostAsync(NXUpdaterURL, content);
            }
            catch
            {
            }
        }
    }
}
