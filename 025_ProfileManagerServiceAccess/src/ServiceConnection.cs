using System;
using System.Net.Http;

namespace ProfileManager.Service.Access
{
    /// <summary>
    /// The one HttpClient of the access layer. Its base address comes from the environment
    /// variable PROFILEMANAGER_SERVICE_URL, else the service on this machine at port 5000.
    /// </summary>
    public static class ServiceConnection
    {
        public static HttpClient Client { get; } = new HttpClient()
        {
            BaseAddress = new Uri(Environment.GetEnvironmentVariable("PROFILEMANAGER_SERVICE_URL") ?? "http://127.0.0.1:5000/")
        };
    }
}
