using ProfileManager.Models.Profile;
using ProfileManager.Service.Access.Helper;
using System;
using System.Net;
using System.Net.Http;

namespace ProfileManager.Service.Access.User
{
    /// <summary>
    /// Posts a folder path for the service to read beams from. The path travels as a single URL
    /// segment.
    /// </summary>
    public static class ImportController
    {
        public static void  ReadBeamsFromDirectory(string path)
        {
            var pathName = path;
            // ':' and both slash kinds are replaced so the path fits in one segment. For example,
            // C:\data\beams becomes C%A%Fdata%Fbeams once the service decodes the segment; the '%'
            // of each marker is sent as %25.
            pathName = pathName.Replace(":", "%25A");
            pathName = pathName.Replace("/", "%25F");
            pathName = pathName.Replace(@"\", "%25F");
            // No body is posted, and no exception handling is done here. A transport failure
            // throws AggregateException to the caller.
            var result = ServiceConnection.Client.PostAsync($"api/user/import/ReadBeamsFromDirectory/{pathName}", null).Result;
            // Every status lands in a branch that does nothing, so the outcome is not reported.
            switch (result.StatusCode)
            {
                case HttpStatusCode.NoContent:
                    break;
                default:
                    break;
            }
        }
    }
}
