// The small HTTP host that every stand-in server here is built on: HttpListener on 127.0.0.1, with routes declared
// by [Route] attributes on the derived server's methods (each area of a server keeps its routes in a file of its own,
// as parts of one partial class). It answers from the requests it gets; nothing here is canned.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;

namespace StandInServers
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class RouteAttribute : Attribute
    {
        public RouteAttribute(string method, string pathPattern)
        {
            Method = method;
            PathPattern = pathPattern;
        }

        public string Method { get; }

        /// <summary>A regular expression matched against the whole path (without the query); named groups reach the handler.</summary>
        public string PathPattern { get; }
    }

    public class StandInRequest
    {
        public string Method { get; set; }
        public string Path { get; set; }
        public Dictionary<string, string> Query { get; set; }
        public Dictionary<string, string> Headers { get; set; }
        public Dictionary<string, string> RouteValues { get; set; }
        public byte[] Body { get; set; }
        public string BodyText => Encoding.UTF8.GetString(Body ?? new byte[0]);
        public T BodyJson<T>() => JsonConvert.DeserializeObject<T>(BodyText);
        public string Header(string name) => Headers.TryGetValue(name, out var v) ? v : null;
        public string QueryValue(string name) => Query.TryGetValue(name, out var v) ? v : null;
    }

    public class StandInResponse
    {
        public int Status { get; set; } = 200;
        public string ContentType { get; set; } = "application/json";
        public byte[] Body { get; set; } = new byte[0];
        public Dictionary<string, string> Headers { get; } = new Dictionary<string, string>();

        public static StandInResponse Json(object value, int status = 200) =>
            new StandInResponse { Status = status, Body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value)) };

        public static StandInResponse Text(string text, string contentType = "text/plain", int status = 200) =>
            new StandInResponse { Status = status, ContentType = contentType, Body = Encoding.UTF8.GetBytes(text) };

        public static StandInResponse Bytes(byte[] body, string contentType = "application/octet-stream") =>
            new StandInResponse { ContentType = contentType, Body = body };

        public static StandInResponse WithStatus(int status, string text = "") => Text(text, "text/plain", status);
    }

    public abstract class HttpStandIn : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly List<(string method, Regex path, MethodInfo handler)> routes;
        private Thread loop;

        /// <summary>Every request the server got, in order, for a test to look at.</summary>
        public List<StandInRequest> Received { get; } = new List<StandInRequest>();

        public int Port { get; }

        public string BaseUrl => $"http://127.0.0.1:{Port}/";

        protected HttpStandIn(int port = 0)
        {
            Port = port == 0 ? FreePort() : port;
            routes = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SelectMany(m => m.GetCustomAttributes<RouteAttribute>().Select(r =>
                    (r.Method.ToUpperInvariant(), new Regex("^" + r.PathPattern.TrimStart('^').TrimEnd('$') + "$", RegexOptions.IgnoreCase), m)))
                .ToList();
            listener.Prefixes.Add(BaseUrl);
        }

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public T Start<T>() where T : HttpStandIn
        {
            listener.Start();
            loop = new Thread(Serve) { IsBackground = true, Name = GetType().Name };
            loop.Start();
            return (T)this;
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                catch (HttpListenerException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            StandInResponse response;
            try
            {
                var request = Read(context.Request);
                lock (Received)
                {
                    Received.Add(request);
                }
                response = Dispatch(request);
            }
            catch (Exception e)
            {
                response = StandInResponse.Text(e.ToString(), status: 500);
            }

            try
            {
                context.Response.StatusCode = response.Status;
                context.Response.ContentType = response.ContentType;
                foreach (var header in response.Headers)
                {
                    context.Response.Headers[header.Key] = header.Value;
                }
                context.Response.ContentLength64 = response.Body.Length;
                context.Response.OutputStream.Write(response.Body, 0, response.Body.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client went away.
            }
        }

        private static StandInRequest Read(HttpListenerRequest raw)
        {
            using (var body = new MemoryStream())
            {
                raw.InputStream.CopyTo(body);
                return new StandInRequest
                {
                    Method = raw.HttpMethod.ToUpperInvariant(),
                    Path = raw.Url.AbsolutePath,
                    Query = raw.QueryString.AllKeys.Where(k => k != null).ToDictionary(k => k, k => raw.QueryString[k], StringComparer.OrdinalIgnoreCase),
                    Headers = raw.Headers.AllKeys.ToDictionary(k => k, k => raw.Headers[k], StringComparer.OrdinalIgnoreCase),
                    Body = body.ToArray(),
                };
            }
        }

        private StandInResponse Dispatch(StandInRequest request)
        {
            foreach (var (method, path, handler) in routes)
            {
                var match = path.Match(request.Path);
                if (!match.Success || (method != "*" && method != request.Method))
                {
                    continue;
                }
                request.RouteValues = path.GetGroupNames().Where(n => !int.TryParse(n, out _))
                    .ToDictionary(n => n, n => Uri.UnescapeDataString(match.Groups[n].Value), StringComparer.OrdinalIgnoreCase);
                try
                {
                    return (StandInResponse)handler.Invoke(this, new object[] { request });
                }
                catch (TargetInvocationException e)
                {
                    throw e.InnerException;
                }
            }
            return StandInResponse.WithStatus(404, $"No route for {request.Method} {request.Path}");
        }

        public void Dispose()
        {
            try
            {
                listener.Stop();
                listener.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}
