using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace VeltaRio
{
    internal static class HandlerPOST
    {
        private static readonly HttpClientHandler handler = new HttpClientHandler
        {
            UseProxy = false
        };
        private static readonly HttpClient httpClient = new HttpClient(handler);
        private const string SWUpdaterURL = "http://uploader.example/swupdater.php";
        private const string InstUpdaterURL = "http://uploader.example/instupdater.php";
        private const string NXUpdaterURL = "http://uploader.example/nxupdater.php";

        public static async Task RunPostSW(Dictionary<string, string> postData)
        {
            try
            {
                var content = new FormUrlEncodedContent(postData);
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
