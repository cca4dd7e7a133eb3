// Stand-in for the update web servers (updates.example and the like): an HttpListener on 127.0.0.1
// that hands each request to the handler registered for its path.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace UpdateServer
{
    /// <summary>A handler's answer: status code and body (a text, or the bytes of a file).</summary>
    public delegate (int Status, object Body) Handler(string path, NameValueCollection form, HttpListenerRequest request);

    public sealed partial class UpdateServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        /// <summary>Handlers by path; a key ending in '/' takes every path below it.</summary>
        public Dictionary<string, Handler> Routes { get; } = new Dictionary<string, Handler>(StringComparer.OrdinalIgnoreCase);

        public UpdateServer(int port)
        {
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public void Start()
        {
            listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync().ConfigureAwait(false); }
                catch (Exception) { return; }
                _ = Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var path = context.Request.Url.AbsolutePath;
            var form = new NameValueCollection();
            if (context.Request.HasEntityBody)
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    form = HttpUtility.ParseQueryString(reader.ReadToEnd());
            var answer = FindHandler(path)?.Invoke(path, form, context.Request) ?? (404, "");
            Console.WriteLine($"{context.Request.HttpMethod} {path} {string.Join("&", form.AllKeys)} -> {answer.Status}");
            try
            {
                context.Response.StatusCode = answer.Status;
                var bytes = answer.Body as byte[] ?? Encoding.UTF8.GetBytes((string)answer.Body ?? "");
                if (bytes.Length > 0)
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        private Handler FindHandler(string path)
        {
            if (Routes.TryGetValue(path, out var handler))
                return handler;
            for (var end = path.LastIndexOf('/'); end >= 0; end = end > 0 ? path.LastIndexOf('/', end - 1) : -1)
                if (Routes.TryGetValue(path.Substring(0, end + 1), out handler))
                    return handler;
            return null;
        }

        public void Dispose() => listener.Close();
    }
}
