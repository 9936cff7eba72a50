// Replacement for the shop APIs (Apilo, Baselinker, Pridarex B2B, Shoper, Sellasist) used by the add-on's
// tests and example: listener and routing infrastructure. One HttpListener on 127.0.0.1 with a path prefix
// per platform ("/apilo/", "/baselinker/", ...). Each platform is a partial class deriving from Platform;
// its handlers are the methods marked [Route] in any of its partial files, found by reflection.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EcommerceApi
{
    /// <summary>Marks a handler <c>object Handler(ApiRequest request)</c>. Template is relative to the
    /// platform prefix; "{name}" matches one path segment; a trailing slash does not matter.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class RouteAttribute : Attribute
    {
        public RouteAttribute(string method, string template) { Method = method; Template = template; }
        public string Method { get; }
        public string Template { get; }
        /// <summary>No token check (login endpoints).</summary>
        public bool Anonymous { get; set; }
    }

    /// <summary>Thrown by handlers; the platform turns it into its own error shape.</summary>
    public sealed class ApiException : Exception
    {
        public ApiException(int status, string code, string message, JToken details = null) : base(message)
        { Status = status; Code = code; Details = details; }
        public int Status { get; }
        public string Code { get; }
        public JToken Details { get; }
    }

    public sealed class ApiRequest
    {
        public string Method { get; set; }
        /// <summary>Path after the platform prefix, without leading slash and query.</summary>
        public string Path { get; set; }
        public Dictionary<string, string> RouteValues { get; } = new(StringComparer.OrdinalIgnoreCase);
        public NameValueCollection Query { get; set; } = new();
        public NameValueCollection Headers { get; set; } = new();
        public byte[] Body { get; set; } = Array.Empty<byte>();
        public string ContentType { get; set; }
        public string Text => Encoding.UTF8.GetString(Body);
        public string this[string routeValue] => RouteValues.TryGetValue(routeValue, out var v) ? v : null;

        public string Bearer
        {
            get
            {
                string h = Headers["Authorization"];
                return h != null && h.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? h.Substring(7).Trim() : null;
            }
        }

        /// <summary>User and password of a Basic Authorization header, or nulls.</summary>
        public (string User, string Password) Basic
        {
            get
            {
                string h = Headers["Authorization"];
                if (h == null || !h.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase)) return (null, null);
                try
                {
                    string s = Encoding.UTF8.GetString(Convert.FromBase64String(h.Substring(6).Trim()));
                    int i = s.IndexOf(':');
                    return i < 0 ? (s, null) : (s.Substring(0, i), s.Substring(i + 1));
                }
                catch (FormatException) { return (null, null); }
            }
        }

        public int QueryInt(string name, int fallback)
        {
            string v = Query[name];
            if (string.IsNullOrEmpty(v)) return fallback;
            if (!int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) || i < 0)
                throw new ApiException(400, "invalid_parameter", $"Parameter '{name}' must be a non-negative integer.");
            return i;
        }

        public JToken Json()
        {
            if (Body.Length == 0) throw new ApiException(400, "invalid_body", "Request body is empty.");
            try { return Platform.ParseJson(Text); }
            catch (JsonException e) { throw new ApiException(400, "invalid_body", "Request body is not valid JSON: " + e.Message); }
        }

        public JObject JsonObject() => Json() as JObject ?? throw new ApiException(400, "invalid_body", "Request body must be a JSON object.");

        public NameValueCollection Form() => HttpUtility.ParseQueryString(Text);
    }

    public sealed class ApiResult
    {
        public int Status { get; set; } = 200;
        public string ContentType { get; set; } = "application/json; charset=utf-8";
        public string Body { get; set; } = "";
        public static ApiResult Json(object value, int status = 200) => new() { Status = status, Body = JsonConvert.SerializeObject(value) };
    }

    /// <summary>Base of each platform: its in-memory state is guarded by <see cref="Sync"/>, which every
    /// handler holds; tests reading the state while requests may run should lock it too.</summary>
    public abstract class Platform
    {
        private readonly List<(RouteAttribute Route, string[] Segments, MethodInfo Handler)> routes;

        protected Platform(string prefix)
        {
            Prefix = prefix;
            // Every platform accepts its fixed token, the prefix plus "-token" (such as
            // "apilo-token"), next to any token its login hands out; the real services accept no
            // such fixed token.
            Token = prefix + "-token";
            routes = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SelectMany(m => m.GetCustomAttributes<RouteAttribute>().Select(a => (a, Split(a.Template), m)))
                .OrderBy(r => r.Item2.Count(s => s.StartsWith("{"))) // literal segments win over parameters
                .ToList();
        }

        public string Prefix { get; }
        public object Sync { get; } = new();
        /// <summary>A fixed valid token (bearer token, API key or connector token, as the platform uses); none where the login issues the tokens.</summary>
        public string Token { get; set; }
        /// <summary>Tokens handed out by the platform's login endpoint.</summary>
        public HashSet<string> IssuedTokens { get; } = new();
        public IEnumerable<string> Routes => routes.Select(r => $"{r.Route.Method} /{Prefix}/{r.Route.Template}");

        protected virtual int ValidationStatus => 400;
        /// <summary>Throws an ApiException when the request is not authorised.</summary>
        protected abstract void Authorize(ApiRequest request);
        protected abstract ApiResult Error(ApiException error);
        /// <summary>The path used for route matching (Baselinker adds its method name).</summary>
        protected virtual string RoutingPath(ApiRequest request) => request.Path;

        internal ApiResult Handle(ApiRequest request)
        {
            try
            {
                string routingPath = RoutingPath(request);
                string[] path = Split(routingPath).Select(Uri.UnescapeDataString).ToArray();
                var matching = routes.Where(r => Match(r.Segments, path, null)).ToList();
                var route = matching.FirstOrDefault(r => r.Route.Method.Equals(request.Method, StringComparison.OrdinalIgnoreCase));
                if (route.Handler == null)
                    throw matching.Count > 0
                        ? new ApiException(405, "method_not_allowed", $"Method {request.Method} is not allowed for '{routingPath}'.")
                        : new ApiException(404, "not_found", $"No endpoint '{routingPath}'.");
                Match(route.Segments, path, request.RouteValues);
                lock (Sync)
                {
                    if (!route.Route.Anonymous) Authorize(request);
                    object result = route.Handler.Invoke(this, BindingFlags.DoNotWrapExceptions, null, new object[] { request }, null);
                    return result as ApiResult ?? ApiResult.Json(result);
                }
            }
            catch (ApiException e) { return Error(e); }
            catch (Exception e) { return Error(new ApiException(500, "internal_error", e.Message)); }
        }

        private static string[] Split(string path) => (path ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries);

        private static bool Match(string[] template, string[] path, Dictionary<string, string> values)
        {
            if (template.Length != path.Length) return false;
            for (int i = 0; i < template.Length; i++)
            {
                if (template[i].StartsWith("{")) values?.Add(template[i].Trim('{', '}'), path[i]);
                else if (!template[i].Equals(path[i], StringComparison.OrdinalIgnoreCase)) return false;
            }
            return true;
        }

        // ---- helpers for handlers and seeding ----

        /// <summary>Parses JSON keeping date-like strings as strings and numbers as decimals.</summary>
        public static JToken ParseJson(string text)
        {
            using var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Decimal };
            JToken token = JToken.ReadFrom(reader);
            if (reader.Read()) throw new JsonReaderException("Additional text after the JSON value.");
            return token;
        }

        public static JObject ToJObject(object value) => value as JObject ?? JObject.FromObject(value);

        protected string NewToken()
        {
            string token = Guid.NewGuid().ToString("N");
            // Issued tokens stay valid for as long as this server object lives and never expire,
            // unlike the access tokens that the real services' login endpoints return.
            IssuedTokens.Add(token);
            return token;
        }

        protected bool IsValidToken(string token) => !string.IsNullOrEmpty(token) && (token == Token || IssuedTokens.Contains(token));

        /// <summary>Sets the id field as the first property.</summary>
        protected static JObject WithId(JObject item, string field, JToken id)
        {
            item.Remove(field);
            item.AddFirst(new JProperty(field, id));
            return item;
        }

        protected static ApiException Fail(int status, string code, string message, JToken details = null) => new(status, code, message, details);

        protected ApiException Invalid(string field, string message) =>
            new(ValidationStatus, "validation_error", message, new JObject { [field] = new JArray(message) });

        /// <summary>Throws a validation error naming every field that is missing, null or empty.</summary>
        protected void Require(JObject body, params string[] fields)
        {
            var missing = fields.Where(f => IsEmpty(body.SelectToken(f))).ToList();
            if (missing.Count == 0) return;
            var details = new JObject();
            foreach (string f in missing) details[f] = new JArray($"The {f} field is required.");
            throw new ApiException(ValidationStatus, "validation_error", "Missing required fields: " + string.Join(", ", missing) + ".", details);
        }

        protected static bool IsEmpty(JToken t) => t == null || t.Type == JTokenType.Null || (t.Type == JTokenType.String && (string)t == "")
            || (t is JContainer c && !c.HasValues && t.Type == JTokenType.Array);

        /// <summary>Scalar as invariant text ("1"/"0" for booleans), null for null or missing.</summary>
        protected static string Str(JToken t)
        {
            if (t == null || t.Type == JTokenType.Null) return null;
            if (t.Type == JTokenType.Boolean) return (bool)t ? "1" : "0";
            return t is JValue v ? Convert.ToString(v.Value, CultureInfo.InvariantCulture) : t.ToString(Formatting.None);
        }

        /// <summary>Number (or numeric string) of a field; null stays null; anything else is a validation error.</summary>
        protected decimal? Num(JToken t, string field)
        {
            string s = Str(t);
            if (s == null || s == "") return null;
            if (t.Type is JTokenType.Object or JTokenType.Array || !decimal.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal d))
                throw Invalid(field, $"The {field} field must be a number.");
            return d;
        }

        protected DateTime? DateParam(ApiRequest request, string name)
        {
            string v = request.Query[name];
            if (string.IsNullOrEmpty(v)) return null;
            if (!DateTime.TryParse(v, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d))
                throw Invalid(name, $"Parameter '{name}' is not a date.");
            return d;
        }

        protected static DateTime? ParseDate(JToken t) =>
            DateTime.TryParse(Str(t), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d) ? d : null;

        /// <summary>Next free numeric id over existing keys.</summary>
        protected static int NextId(IEnumerable<string> keys) =>
            keys.Select(k => int.TryParse(k, out int i) ? i : 0).DefaultIfEmpty(0).Max() + 1;

        public static int? ParseInt(JToken t) => int.TryParse(Str(t), NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : null;

        protected static int NextId(IEnumerable<int> keys) => keys.DefaultIfEmpty(0).Max() + 1;
    }

    /// <summary>The running replacement server. <c>using var server = ApiServer.Start();</c></summary>
    public sealed class ApiServer : IDisposable
    {
        private readonly HttpListener listener;
        private readonly Dictionary<string, Platform> platforms;

        private ApiServer(HttpListener listener, int port)
        {
            this.listener = listener;
            BaseUrl = $"http://127.0.0.1:{port}/";
            platforms = new Platform[] { Apilo, Baselinker, PridarexB2B, Shoper, Sellasist }.ToDictionary(p => p.Prefix, StringComparer.OrdinalIgnoreCase);
            new Thread(Loop) { IsBackground = true, Name = "EcommerceApi" }.Start();
        }

        /// <summary>"http://127.0.0.1:PORT/"</summary>
        public string BaseUrl { get; }
        public Apilo Apilo { get; } = new();
        public Baselinker Baselinker { get; } = new();
        public PridarexB2B PridarexB2B { get; } = new();
        public Shoper Shoper { get; } = new();
        public Sellasist Sellasist { get; } = new();
        public IEnumerable<Platform> Platforms => platforms.Values;

        /// <summary>Entry point of a platform, e.g. Url("pridarex") = "http://127.0.0.1:PORT/pridarex/".</summary>
        public string Url(string platform) => BaseUrl + platform.Trim('/') + "/";

        /// <summary>Starts on the given port, or on a free one when 0.</summary>
        public static ApiServer Start(int port = 0)
        {
            for (int attempt = 0; ; attempt++)
            {
                int p = port;
                if (p == 0)
                {
                    var probe = new TcpListener(IPAddress.Loopback, 0);
                    probe.Start();
                    p = ((IPEndPoint)probe.LocalEndpoint).Port;
                    probe.Stop();
                }
                var listener = new HttpListener();
                // Serves plain HTTP on the loopback address only, whereas the real shop APIs are
                // reached over HTTPS on their own hosts.
                listener.Prefixes.Add($"http://127.0.0.1:{p}/");
                try
                {
                    listener.Start();
                    return new ApiServer(listener, p);
                }
                catch (HttpListenerException) when (port == 0 && attempt < 5)
                {
                    listener.Close();
                }
            }
        }

        private void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception e) when (e is HttpListenerException or ObjectDisposedException or InvalidOperationException) { return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            try
            {
                HttpListenerRequest r = context.Request;
                string path = r.Url.AbsolutePath.TrimStart('/');
                int slash = path.IndexOf('/');
                string prefix = slash < 0 ? path : path.Substring(0, slash);
                ApiResult result;
                if (platforms.TryGetValue(prefix, out Platform platform))
                {
                    using var body = new MemoryStream();
                    r.InputStream.CopyTo(body);
                    var request = new ApiRequest
                    {
                        Method = r.HttpMethod,
                        Path = slash < 0 ? "" : path.Substring(slash + 1),
                        Query = HttpUtility.ParseQueryString(r.Url.Query),
                        Headers = r.Headers,
                        Body = body.ToArray(),
                        ContentType = r.ContentType,
                    };
                    result = platform.Handle(request);
                }
                else
                {
                    result = ApiResult.Json(new { error = "not_found", message = $"Unknown platform '{prefix}'. Use one of: {string.Join(", ", platforms.Keys)}." }, 404);
                }
                byte[] bytes = Encoding.UTF8.GetBytes(result.Body ?? "");
                context.Response.StatusCode = result.Status;
                context.Response.ContentType = result.ContentType;
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                try { context.Response.Abort(); } catch (Exception) { }
            }
        }

        public void Dispose()
        {
            try { listener.Close(); } catch (Exception ex) when (ex is ObjectDisposedException or HttpListenerException) { }
        }
    }
}
