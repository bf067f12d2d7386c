// Stand-in server for GIS MT and the local module: HttpListener hosting on 127.0.0.1, request log and failover controls.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIn.Servers
{
    /// <summary>
    /// GIS MT listeners (any number, sharing one registry and listing each other in the CDN list)
    /// and one local module listener, all on 127.0.0.1. Usable in-process from tests.
    /// </summary>
    public sealed partial class StandInServers : IDisposable
    {
        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

        private readonly List<HttpListener> listeners = new List<HttpListener>();
        private readonly ConcurrentDictionary<int, GisMtListenerState> gisMtStates = new ConcurrentDictionary<int, GisMtListenerState>();
        private readonly ConcurrentQueue<RecordedRequest> requests = new ConcurrentQueue<RecordedRequest>();

        public StandInServers(IEnumerable<int> gisMtPorts, int? modulePort, string dataPath = null)
            : this(gisMtPorts, modulePort, MarkingRegistry.Load(dataPath))
        {
        }

        public StandInServers(IEnumerable<int> gisMtPorts, int? modulePort, MarkingRegistry registry)
        {
            GisMtPorts = (gisMtPorts ?? Enumerable.Empty<int>()).ToList();
            ModulePort = modulePort;
            Registry = registry;
            foreach (var port in GisMtPorts)
            {
                gisMtStates[port] = new GisMtListenerState();
            }
        }

        public MarkingRegistry Registry { get; }

        public IReadOnlyList<int> GisMtPorts { get; }

        public int? ModulePort { get; }

        /// <summary>Base URLs of the GIS MT listeners, as the CDN list names them.</summary>
        public IReadOnlyList<string> GisMtBaseUrls => GisMtPorts.Select(BaseUrl).ToList();

        public string ModuleBaseUrl => ModulePort.HasValue ? BaseUrl(ModulePort.Value) : null;

        /// <summary>Every request served so far, oldest first.</summary>
        public IReadOnlyList<RecordedRequest> Requests => requests.ToArray();

        /// <summary>One line per request when set (the Exe sets it to the console).</summary>
        public TextWriter Log { get; set; }

        public bool IsRunning { get; private set; }

        public void Start()
        {
            if (IsRunning)
            {
                return;
            }

            try
            {
                foreach (var port in GisMtPorts)
                {
                    StartListener(port, ex => HandleGisMt(port, ex));
                }

                if (ModulePort.HasValue)
                {
                    StartListener(ModulePort.Value, HandleModule);
                }
            }
            catch
            {
                Stop();
                throw;
            }

            IsRunning = true;
        }

        public void Stop()
        {
            foreach (var listener in listeners)
            {
                try
                {
                    listener.Close();
                }
                catch (ObjectDisposedException)
                {
                }
            }

            listeners.Clear();
            IsRunning = false;
        }

        public void Dispose() => Stop();

        public void ClearRequests()
        {
            while (requests.TryDequeue(out _))
            {
            }
        }

        /// <summary>Makes a GIS MT listener answer codes checks with this HTTP status (503, 429, 500 = body code 5000, 203...); 0 makes it stable again.</summary>
        public void SetUnstable(int gisMtPort, int statusCode = 503) => StateOf(gisMtPort).UnstableStatus = statusCode;

        /// <summary>Delays a GIS MT listener's health check answers, so that the CDN ranking by latency can be steered.</summary>
        public void SetHealthDelay(int gisMtPort, int milliseconds) => StateOf(gisMtPort).HealthDelayMs = milliseconds;

        /// <summary>A TCP port free on 127.0.0.1 at the time of the call.</summary>
        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private GisMtListenerState StateOf(int gisMtPort) =>
            gisMtStates.TryGetValue(gisMtPort, out var state) ? state : throw new ArgumentException(gisMtPort + " is not a GIS MT port of these servers");

        private static string BaseUrl(int port) => "http://127.0.0.1:" + port;

        private static long NowMs() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        private void StartListener(int port, Func<Exchange, Reply> handler)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(BaseUrl(port) + "/");
            listener.Start();
            listeners.Add(listener);
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await listener.GetContextAsync().ConfigureAwait(false);
                    }
                    catch (Exception)
                    {
                        return;
                    }

                    _ = Task.Run(() => Serve(port, context, handler));
                }
            });
        }

        private void Serve(int port, HttpListenerContext context, Func<Exchange, Reply> handler)
        {
            var request = context.Request;
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }

            var exchange = new Exchange(request.HttpMethod, request.Url.AbsolutePath, request.QueryString, request.Headers, body);
            Reply reply;
            try
            {
                reply = handler(exchange);
            }
            catch (JsonException e)
            {
                reply = new Reply(400, new { code = 400, errorCode = 6020, description = "Invalid JSON: " + e.Message, reason = "Invalid JSON: " + e.Message });
            }
            catch (Exception e)
            {
                reply = new Reply(500, new { description = e.Message, reason = e.Message });
            }

            var json = JsonConvert.SerializeObject(reply.Body, JsonSettings);
            requests.Enqueue(new RecordedRequest(port, exchange.Method, exchange.Path, exchange.Headers, body, reply.Status, json));
            Log?.WriteLine($"{DateTime.Now:HH:mm:ss.fff} :{port} {exchange.Method} {request.Url.PathAndQuery} -> {reply.Status}");

            var response = context.Response;
            try
            {
                var bytes = Encoding.UTF8.GetBytes(json);
                response.StatusCode = reply.Status;
                response.ContentType = "application/json; charset=utf-8";
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
                response.Close();
            }
            catch (Exception)
            {
                response.Abort();
            }
        }

        private sealed class GisMtListenerState
        {
            public volatile int UnstableStatus;
            public volatile int HealthDelayMs;
        }

        private sealed class Exchange
        {
            private JObject json;

            public Exchange(string method, string path, System.Collections.Specialized.NameValueCollection query, System.Collections.Specialized.NameValueCollection headers, string body)
            {
                Method = method;
                Path = path;
                Query = query;
                Headers = headers.AllKeys.ToDictionary(k => k, k => headers[k], StringComparer.OrdinalIgnoreCase);
                Body = body;
                Segments = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
            }

            public string Method { get; }
            public string Path { get; }
            public System.Collections.Specialized.NameValueCollection Query { get; }
            public IReadOnlyDictionary<string, string> Headers { get; }
            public string Body { get; }
            public string[] Segments { get; }

            /// <summary>The body as a JSON object (empty when there is no body); throws JsonException on bad JSON.</summary>
            public JObject Json => json ?? (json = string.IsNullOrWhiteSpace(Body) ? new JObject() : JObject.Parse(Body));

            public string Header(string name) => Headers.TryGetValue(name, out var value) ? value : null;

            /// <summary>True when the path ends with these segments (case-insensitive), whatever prefix precedes them.</summary>
            public bool EndsWith(params string[] tail) =>
                Segments.Length >= tail.Length
                && tail.Select((t, i) => string.Equals(t, Segments[Segments.Length - tail.Length + i], StringComparison.OrdinalIgnoreCase)).All(x => x);

            public bool Is(string method) => string.Equals(Method, method, StringComparison.OrdinalIgnoreCase);
        }

        private struct Reply
        {
            public Reply(int status, object body)
            {
                Status = status;
                Body = body;
            }

            public int Status { get; }
            public object Body { get; }
        }
    }

    /// <summary>One request as served: listener port, method, path, headers, body, and the answer.</summary>
    public sealed class RecordedRequest
    {
        public RecordedRequest(int port, string method, string path, IReadOnlyDictionary<string, string> headers, string body, int status, string responseBody)
        {
            Port = port;
            Method = method;
            Path = path;
            Headers = headers;
            Body = body;
            Status = status;
            ResponseBody = responseBody;
        }

        public int Port { get; }
        public string Method { get; }
        public string Path { get; }
        public IReadOnlyDictionary<string, string> Headers { get; }
        public string Body { get; }
        public int Status { get; }
        public string ResponseBody { get; }
    }
}
