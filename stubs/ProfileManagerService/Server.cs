// Stand-in for the Profile Manager REST service that 025_ProfileManagerServiceAccess calls (the real
// service is not in the repository): an HttpListener on 127.0.0.1 with the routes the client uses,
// keeping its data in memory and reading/writing the folders and files it is given.
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace ProfileManagerService
{
    /// <summary>Answer of a route: status code and an optional body written as JSON.</summary>
    public class Reply
    {
        public int Status;
        public object Body;
        public Reply(int status, object body = null) { Status = status; Body = body; }
        public static Reply Ok(object body) => new Reply(200, body);
        public static Reply OkOrNotFound(object body) => body == null ? new Reply(404) : new Reply(200, body);
        public static readonly Reply NoContent = new Reply(204);
    }

    /// <summary>The captured segments of a request and its body.</summary>
    public class Request
    {
        public string[] Args;
        public string Body;
        /// <summary>A plain segment, URL-unescaped.</summary>
        public string this[int i] => Uri.UnescapeDataString(Args[i]);
        public int Int(int i) => int.Parse(this[i]);
        public double Double(int i) => double.Parse(this[i], System.Globalization.CultureInfo.InvariantCulture);
        /// <summary>A file path segment as the client encodes it: ':' as %A, '/' and '\' as %F.</summary>
        public string Path(int i) => Uri.UnescapeDataString(Args[i].Replace("%A", ":").Replace("%F", "/")).Replace('/', System.IO.Path.DirectorySeparatorChar);
        /// <summary>A string sent as comma-separated UTF-8 byte values.</summary>
        public string Bytes(int i) => Encoding.UTF8.GetString(this[i].Split(',').Select(byte.Parse).ToArray());
        public T Json<T>() => JsonConvert.DeserializeObject<T>(Body, Server.JsonSettings);
    }

    public class Server : IDisposable
    {
        public static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore };

        private readonly HttpListener listener = new HttpListener();
        private readonly List<(string Method, string[] Template, Func<Request, Reply> Handler)> routes = new List<(string, string[], Func<Request, Reply>)>();
        private readonly object gate = new object();

        public Server(int port)
        {
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            Routes.Register(this, new Store());
        }

        /// <summary>Adds a route; "{}" in the template takes one path segment, other segments match ignoring case.</summary>
        public void Map(string method, string template, Func<Request, Reply> handler)
        {
            routes.Add((method, template.Trim('/').Split('/'), handler));
        }

        public void Start()
        {
            listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
        }

        private void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            Reply reply;
            try
            {
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                lock (gate)
                    reply = Dispatch(context.Request.HttpMethod, context.Request.RawUrl, body);
            }
            catch (Exception ex)
            {
                reply = new Reply(500, ex.Message);
            }
            try
            {
                context.Response.StatusCode = reply.Status;
                if (reply.Body != null)
                {
                    var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply.Body, JsonSettings));
                    context.Response.ContentType = "application/json; charset=utf-8";
                    context.Response.ContentLength64 = bytes.Length;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                context.Response.Close();
            }
            catch (ObjectDisposedException)
            {
                // The listener has already answered this request itself (e.g. 411 for a POST without length).
            }
        }

        private Reply Dispatch(string method, string rawUrl, string body)
        {
            var path = rawUrl.Split('?')[0].Replace("%25", "%").Trim('/').Split('/');
            foreach (var route in routes)
            {
                if (route.Method != method || route.Template.Length != path.Length)
                    continue;
                var args = new List<string>();
                bool match = true;
                for (int i = 0; i < path.Length && match; i++)
                {
                    if (route.Template[i] == "{}")
                        args.Add(path[i]);
                    else
                        match = string.Equals(route.Template[i], path[i], StringComparison.OrdinalIgnoreCase);
                }
                if (match)
                    return route.Handler(new Request { Args = args.ToArray(), Body = body });
            }
            return new Reply(404);
        }

        public void Dispose() => listener.Close();

        /// <summary>Usage: ProfileManagerService PORT. Serves until Enter is pressed or the input ends.</summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5000;
            using (var server = new Server(port))
            {
                server.Start();
                Console.WriteLine($"Profile manager service stand-in on http://127.0.0.1:{port}/");
                if (Console.ReadLine() == null)
                    Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
